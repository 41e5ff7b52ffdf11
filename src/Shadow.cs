/*
 * Builds a flat 2×2 quad on the local XZ plane, centred on the object, at start and assigns it to
 * a MeshFilter it adds.
 */
using UnityEngine;

public class Shadow : MonoBehaviour {
	
	MeshFilter			m_Mesh;
	MeshRenderer		m_Renderer;

	void Start () {
		m_Mesh = gameObject.AddComponent<MeshFilter>() as MeshFilter;
		
		Vector3[] Vertices = new Vector3[4];
		Vertices[0] = new Vector3(-1, 0, 1);
		Vertices[1] = new Vector3(1, 0, 1);
		Vertices[2] = new Vector3(-1, 0 , -1);
		Vertices[3] = new Vector3(1, 0 , -1);
		
		Vector2[] UVs = new Vector2[4];
		UVs[0] = new Vector2(0, 1);
		UVs[1] = new Vector2(1, 1);
		UVs[2] = new Vector2(0, 0);
		UVs[3] = new Vector2(1, 0);
		
		int[] Triangles = new int[6];
		// Triangles 2-0-1 and 2-1-3 cover the quad, wound so the front face points up (+Y); the
		// UVs stretch one texture over the whole quad.
		Triangles[0] = 2;
		Triangles[1] = 0;
		Triangles[2] = 1;
		Triangles[3] = 2;
		Triangles[4] = 1;
		Triangles[5] = 3;
		
		Mesh mesh = new Mesh();
		mesh.vertices = Vertices;
		mesh.uv = UVs;
		mesh.triangles = Triangles;
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		m_Mesh.mesh = mesh;
	}
}
