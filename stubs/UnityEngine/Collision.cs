// Stand-in for Unity's Collision: what OnCollisionEnter receives (never sent here: nothing collides).
namespace UnityEngine
{
	public class Collision
	{
	}
}
