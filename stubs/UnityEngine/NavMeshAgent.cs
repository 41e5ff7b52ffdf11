// Stand-in for Unity's NavMeshAgent: moves its transform in a straight line to the destination at its speed (no mesh, no avoidance).
namespace UnityEngine
{
	public class NavMeshAgent : Behaviour
	{
		internal Vector3 mDestination;
		internal bool mbHasPath;
		public float speed = 3.5f;
		public bool updatePosition = true;
		public bool updateRotation = true;

		public bool SetDestination(Vector3 target)
		{
			mDestination = target;
			mbHasPath = true;
			return true;
		}

		/// <summary>Each frame: a step of speed * deltaTime towards the destination (on the destination's height), turning to face it.</summary>
		internal override void EngineUpdate()
		{
			if(!mbHasPath || !updatePosition)
				return;
			Vector3 vPos = transform.position;
			Vector3 vTo = mDestination - vPos;
			float fStep = speed * Time.deltaTime;
			if(vTo.magnitude <= fStep)
			{
				transform.position = mDestination;
				mbHasPath = false;
				return;
			}
			Vector3 vDir = vTo.normalized;
			transform.position = vPos + vDir * fStep;
			vDir.y = 0f;
			if(updateRotation && vDir != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(vDir);
		}
	}
}
