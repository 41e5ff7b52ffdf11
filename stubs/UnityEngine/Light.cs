// Stand-in for Unity's Light: stored settings.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public LightShadows shadows;
	}
}
