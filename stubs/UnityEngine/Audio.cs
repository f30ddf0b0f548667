// Stand-in for the Unity engine (UnityEngine, UnityEngine.Audio): audio clips, sources, listener and mixers. Nothing
// is heard; a playing source's time moves on with the engine's frames and it stops at its clip's end unless it loops.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int sampleCount, sampleRate, channelCount;

		// Missing audio art is a blank second of silence.
		static AudioClip() { Resources.Placeholders[typeof(AudioClip)] = name => Create(name, 44100, 1, 44100, false); }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, sampleCount = lengthSamples, channelCount = channels, sampleRate = frequency };
		}
		public int samples { get { return sampleCount; } }
		public int frequency { get { return sampleRate; } }
		public int channels { get { return channelCount; } }
		/// <summary>Seconds: samples (per channel) over frequency.</summary>
		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
	}

	public sealed class AudioListener : Behaviour { }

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
		[NonSerialized] List<float> oneShots = new List<float>();

		/// <summary>Setting another clip stops the source, as in Unity.</summary>
		public AudioClip clip
		{
			get { return clipRef; }
			set { if (!ReferenceEquals(value, clipRef)) { Stop(); clipRef = value; } }
		}
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool isPlaying { get { return !paused && (playing || oneShots.Count > 0); } }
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
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null && isActiveAndEnabled) oneShots.Add(c.length); }
		public void Stop() { playing = paused = false; position = 0f; oneShots.Clear(); }
		public void Pause() { if (playing || oneShots.Count > 0) paused = true; }
		public void UnPause() { paused = false; }

		// Once per frame: playing sources move on by the frame's real time (audio ignores timeScale) times pitch.
		static void Tick()
		{
			sources.RemoveAll(s => s.destroyed);
			foreach (AudioSource s in sources.ToArray())
			{
				if (!s.playing && s.oneShots.Count == 0) continue;
				if (!s.isActiveAndEnabled) { s.Stop(); continue; }
				if (s.paused) continue;
				float step = Time.unscaledDeltaTime * Mathf.Abs(s.pitch);
				for (int i = s.oneShots.Count - 1; i >= 0; i--) if ((s.oneShots[i] -= step) <= 0f) s.oneShots.RemoveAt(i);
				if (!s.playing) continue;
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
		/// <summary>The snapshot last transitioned to.</summary>
		[NonSerialized] internal AudioMixerSnapshot current;

		public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
		public AudioMixerSnapshot FindSnapshot(string name)
		{
			AudioMixerSnapshot s;
			if (!snapshots.TryGetValue(name, out s)) snapshots[name] = s = new AudioMixerSnapshot { name = name, audioMixer = this };
			return s;
		}
	}

	public class AudioMixerGroup : Object { }

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; internal set; }
		public void TransitionTo(float timeToReach) { if (audioMixer != null) audioMixer.current = this; }
	}
}
