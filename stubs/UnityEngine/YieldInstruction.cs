// Stand-in for Unity's YieldInstruction: base of the things a coroutine can yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
