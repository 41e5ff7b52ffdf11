// Stand-in for Unity's AnimatorStateInfo: the animator state it describes (blank: no state).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string mName;

		public bool IsName(string name)
		{
			return mName != null && mName == name;
		}
	}
}
