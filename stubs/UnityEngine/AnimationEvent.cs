// Stand-in for Unity's AnimationEvent: the parameters a clip event passes to the function it calls.
namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public float floatParameter;
		public int intParameter;
		public string stringParameter;
	}
}
