// Stand-in for Unity's AudioClip: a blank clip (no samples, zero length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}
}
