// Stand-in for Unity's ParticleSystem: emits no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
		}

		public int maxParticles = 1000;

		public int GetParticles(Particle[] particles)
		{
			return 0;
		}

		public void Simulate(float t, bool withChildren, bool restart)
		{
		}
	}
}
