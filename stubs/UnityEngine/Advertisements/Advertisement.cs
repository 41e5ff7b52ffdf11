// Stand-in for Unity Ads: an ad is always ready and showing it reports Finished at once.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>What showing an ad reports (tests may set Skipped or Failed).</summary>
		public static ShowResult Result = ShowResult.Finished;

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("Advertisement.Show: " + placementId + " -> " + Result);
			if(showOptions != null && showOptions.resultCallback != null)
				showOptions.resultCallback(Result);
		}
	}
}
