// Stands in for Unity's particles (ParticleSystem, legacy ParticleEmitter) and physics components (Collider, BoxCollider, Rigidbody) as plain state.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;

		public void Play()
		{
			Play(true);
		}

		/// <summary>Plays this system (and, with children, the ones below it).</summary>
		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				system.isPlaying = true;
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;

		public void Emit()
		{
		}

		public void Simulate(float deltaTime)
		{
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
	}

	public class Rigidbody : Component
	{
		public void AddRelativeForce(float x, float y, float z)
		{
		}
	}
}
