// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio clips, sources and mixers. Nothing
// is heard; a playing source's time moves on with the engine's frames and it stops at its clip's end unless it loops.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int sampleCount, sampleRate;

		// Missing audio art is a blank second of silence.
		static AudioClip() { Resources.Placeholders[typeof(AudioClip)] = name => Create(name, 44100, 1, 44100, false); }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, sampleCount = lengthSamples, sampleRate = frequency };
		}
		/// <summary>Seconds: samples (per channel) over frequency.</summary>
		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
	}

	public sealed class AudioSource : Behaviour
	{
		static readonly List<AudioSource> sources = new List<AudioSource>();
		static AudioSource()
		{
			EngineHost.OnFrameEnd += Tick;
			EngineHost.OnReset += sources.Clear;
		}
		AudioSource() { sources.Add(this); }

		AudioClip clipRef;
		float vol = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public AudioMixerGroup outputAudioMixerGroup;
		[NonSerialized] bool playing, paused;
		[NonSerialized] float position;

		/// <summary>Setting another clip stops the source, as in Unity.</summary>
		public AudioClip clip
		{
			get { return clipRef; }
			set { if (!ReferenceEquals(value, clipRef)) { Stop(); clipRef = value; } }
		}
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return !paused && playing; } }
		/// <summary>Playback position in seconds of the clip.</summary>
		public float time
		{
			get { return position; }
			set { position = clipRef == null ? 0f : Mathf.Clamp(value, 0f, clipRef.length); }
		}

		public void Play()
		{
			paused = false;
			position = 0f;
			playing = clipRef != null && isActiveAndEnabled;
			if (clipRef != null && !isActiveAndEnabled) Debug.LogWarning("Can not play a disabled audio source");
		}
		public void Stop() { playing = paused = false; position = 0f; }
		public void Pause() { if (playing) paused = true; }
		public void UnPause() { paused = false; }

		// Once per frame: playing sources move on by the frame's real time (audio ignores timeScale) times pitch.
		static void Tick()
		{
			sources.RemoveAll(s => s.destroyed);
			foreach (AudioSource s in sources.ToArray())
			{
				if (!s.playing) continue;
				if (!s.isActiveAndEnabled) { s.Stop(); continue; }
				if (s.paused) continue;
				float step = Time.unscaledDeltaTime * Mathf.Abs(s.pitch);
				float len = s.clipRef == null ? 0f : s.clipRef.length;
				s.position += step;
				if (s.position < len) continue;
				if (s.loop && len > 0f) s.position %= len;
				else { s.playing = false; s.position = 0f; }
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		[NonSerialized] Dictionary<string, float> parameters = new Dictionary<string, float>();
		[NonSerialized] Dictionary<string, AudioMixerSnapshot> snapshots = new Dictionary<string, AudioMixerSnapshot>();

		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			if (!snapshots.TryGetValue(name, out s)) snapshots[name] = s = new AudioMixerSnapshot { name = name };
			return s;
		}
	}

	public class AudioMixerGroup : Object { }

	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach) { }
	}
}
