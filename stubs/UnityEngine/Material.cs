// Stand-in for Unity's Material: stored shader, colour and render queue; texture offsets only move pictures, so they are dropped.
namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public int renderQueue = 2000;

		public void SetTextureOffset(string propertyName, Vector2 offset)
		{
		}
	}
}
