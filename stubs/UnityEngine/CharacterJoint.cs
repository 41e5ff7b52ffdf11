// Stand-in for Unity's CharacterJoint: stored settings; nothing is simulated.
namespace UnityEngine
{
	public class CharacterJoint : Component
	{
		public bool enableProjection;
	}
}
