// Stand-in for UnityEngine's Animator (Mecanim) and legacy Animation: only the members src/ calls. State time follows the engine clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	/// <summary>A clip asset. Its art is missing, so a clip is a blank one second long unless told otherwise.</summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	/// <summary>A clock that counts time since it was started, scaled by speed; a change of speed keeps the time reached.</summary>
	internal class AnimClock
	{
		float baseTime, stamp;
		float speedValue = 1f;
		public bool running;

		public float time
		{
			get { return running ? baseTime + (Time.time - stamp) * speedValue : baseTime; }
			set { baseTime = value; stamp = Time.time; }
		}

		public float speed
		{
			get { return speedValue; }
			set { time = time; speedValue = value; }
		}

		public void Start(float at) { time = at; running = true; }
		public void Halt() { baseTime = time; running = false; }
	}

	/// <summary>The state of one clip in a legacy Animation.</summary>
	public class AnimationState
	{
		readonly AnimClock clock = new AnimClock();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
		public float speed { get { return clock.speed; } set { clock.speed = value; } }

		/// <summary>Clips that loop, ping-pong or clamp forever play until stopped; the others end after their length.</summary>
		internal bool playing
		{
			get
			{
				if (!clock.running) return false;
				if (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever) return true;
				return clock.time < length && clock.time >= 0f;
			}
		}

		internal void Play() { clock.Start(0f); }
		internal void Stop() { clock.Halt(); clock.time = 0f; }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}

		public bool isPlaying
		{
			get
			{
				foreach (var s in states.Values) if (s.playing) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip c, string newName)
		{
			states[newName] = new AnimationState { clip = c, wrapMode = wrapMode == WrapMode.Default ? c.wrapMode : wrapMode };
		}

		public AnimationClip GetClip(string name)
		{
			var s = this[name];
			return s == null ? null : s.clip;
		}

		/// <summary>Plays the default clip from its start and stops the others.</summary>
		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null || this[clip.name].clip != clip) AddClip(clip, clip.name);
			Stop();
			var state = this[clip.name];
			state.wrapMode = wrapMode == WrapMode.Default ? clip.wrapMode : wrapMode;
			state.Play();
			return true;
		}

		public void Stop()
		{
			foreach (var s in states.Values) s.Stop();
		}
	}

	/// <summary>What an Animator reports about the state a layer is in.</summary>
	public struct AnimatorStateInfo
	{
		public float normalizedTime;
	}

	/// <summary>
	/// The controller's art is missing, so every state is a blank clip one second long that loops, and its
	/// parameters (floats, bools and triggers) lead nowhere.
	/// </summary>
	public class Animator : Behaviour
	{
		AnimClock clock;
		const float stateLength = 1f;

		AnimClock Clock
		{
			get
			{
				if (clock == null) { clock = new AnimClock(); clock.Start(0f); }
				return clock;
			}
		}

		public float speed { get { return Clock.speed; } set { Clock.speed = value; } }

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void SetBool(string name, bool value) { }
		public void SetTrigger(string name) { }
		public void SetFloat(string name, float value) { }

		/// <summary>Goes to a state at a normalized time and plays it from there.</summary>
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			Clock.Start(normalizedTime * stateLength);
		}

		/// <summary>Leaves the recorder's playback mode; without a recorder there is nothing to leave.</summary>
		public void StopPlayback() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { normalizedTime = Clock.time / stateLength };
		}
	}
}
