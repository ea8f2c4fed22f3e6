// Stand-in for UnityEngine's legacy ParticleEmitter and ParticleSystem (the engine is absent here): they keep their settings and emit nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f;
		public float maxEmission = 50f;
		/// <summary>No particle is ever emitted here.</summary>
		public int particleCount { get { return 0; } }
	}

	public class ParticleSystem : Component { }
}
