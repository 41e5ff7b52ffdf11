// Stand-in for Unity's RuntimeAnimatorController: a named controller asset.
namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}
}
