// Stand-in for Unity's CapsuleCollider: stored height.
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		public float height = 2f;
	}
}
