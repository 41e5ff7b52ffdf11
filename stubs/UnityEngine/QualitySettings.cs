// Stand-in for Unity's QualitySettings: stored settings.
namespace UnityEngine
{
	public static class QualitySettings
	{
		public static int vSyncCount = 1;
	}
}
