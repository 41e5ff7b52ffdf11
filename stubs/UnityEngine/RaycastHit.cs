// Stand-in for Unity's RaycastHit: what a cast hit (the stand-in physics hits nothing).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}
}
