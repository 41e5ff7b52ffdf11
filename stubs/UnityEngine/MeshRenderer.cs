// Stand-in for Unity's MeshRenderer: a plain Renderer.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
