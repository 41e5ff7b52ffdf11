// Stand-in for Unity's Collider: can be switched on and off; nothing collides.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
}
