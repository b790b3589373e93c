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

	/// <summary>A body that forces accelerate: a force in local space changes the velocity by force / mass over one physics step.</summary>
	public class Rigidbody : Component
	{
		const float PhysicsStep = 0.02f;

		public float mass { get; set; } = 1f;

		public Vector3 velocity { get; set; }

		public void AddRelativeForce(float x, float y, float z)
		{
			// The local force turned into world space (q v q*).
			Quaternion q = transform.rotation;
			Quaternion v = Quaternion.Multiply(Quaternion.Multiply(q, new Quaternion(x, y, z, 0f)), new Quaternion(-q.x, -q.y, -q.z, q.w));
			float scale = PhysicsStep / mass;
			velocity = new Vector3(velocity.x + v.x * scale, velocity.y + v.y * scale, velocity.z + v.z * scale);
		}
	}
}
