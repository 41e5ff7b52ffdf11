// Stand-in for Unity's NavMeshAgent: stores the destination and settings (no movement yet; EngineUpdate is where it would go).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		internal Vector3 mDestination;
		public float speed = 3.5f;
		public bool updatePosition = true;
		public bool updateRotation = true;

		public bool SetDestination(Vector3 target)
		{
			mDestination = target;
			return true;
		}
	}
}
