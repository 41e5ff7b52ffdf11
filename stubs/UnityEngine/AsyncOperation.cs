// Stand-in for Unity's AsyncOperation: an operation that is already done.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
	}
}
