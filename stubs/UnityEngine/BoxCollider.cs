// Stand-in for Unity's BoxCollider: a plain Collider.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
	}
}
