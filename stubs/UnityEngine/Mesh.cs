// Stand-in for Unity's Mesh: stored geometry, nothing drawn.
namespace UnityEngine
{
	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;

		public void RecalculateBounds()
		{
		}

		public void RecalculateNormals()
		{
		}
	}
}
