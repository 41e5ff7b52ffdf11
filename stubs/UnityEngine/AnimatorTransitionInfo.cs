// Stand-in for Unity's AnimatorTransitionInfo: a transition between animator states (none here).
namespace UnityEngine
{
	public struct AnimatorTransitionInfo
	{
	}
}
