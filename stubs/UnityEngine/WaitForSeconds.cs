// Stand-in for Unity's WaitForSeconds: a coroutine yielding it resumes after that much scaled game time.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mfSeconds;

		public WaitForSeconds(float seconds)
		{
			mfSeconds = seconds;
		}
	}
}
