// Stand-in for UnityEngine's ParticleSystem and the legacy particle emitters: only the members src/ calls. Nothing is drawn.
namespace UnityEngine
{
	/// <summary>Plays for its duration (or until stopped when it loops), as the engine clock runs.</summary>
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public float duration = 5f;
		bool playing;
		float startedAt;

		public bool isPlaying
		{
			get { return playing && (loop || Time.time - startedAt < duration); }
		}

		/// <summary>Starts this system and the ones under it; a system that is already playing goes on.</summary>
		public void Play()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>())
			{
				if (ps.isPlaying) continue;
				ps.playing = true;
				ps.startedAt = Time.time;
			}
		}

		public void Stop()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>()) ps.playing = false;
		}
	}

	/// <summary>The legacy emitter: it only keeps whether it emits.</summary>
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class EllipsoidParticleEmitter : ParticleEmitter
	{
	}
}
