// Stand-in for Unity's AnimationEvent: a clip event, the function it calls and the parameters it passes.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName;
		public float floatParameter;
		public int intParameter;
		public string stringParameter = "";
	}
}
