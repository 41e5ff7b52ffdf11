// Stand-in for Unity's MeshFilter: holds a mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
