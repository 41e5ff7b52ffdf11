// Stand-in for Unity's AudioListener: nothing is heard.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
	}
}
