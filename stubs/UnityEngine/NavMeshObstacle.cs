// Stand-in for Unity's NavMeshObstacle: stored settings.
namespace UnityEngine
{
	public class NavMeshObstacle : Behaviour
	{
		public bool carving;
	}
}
