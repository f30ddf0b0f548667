// Stand-in for UniRx (outside library): MainThreadDispatcher, a hidden MonoBehaviour made on demand that runs coroutines on the engine's frames.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
	public class MainThreadDispatcher : MonoBehaviour
	{
		static MainThreadDispatcher instance;

		/// <summary>The dispatcher of the running engine; made again after the engine dropped the last one.</summary>
		static MainThreadDispatcher Instance
		{
			get
			{
				if (instance == null)
				{
					var go = new GameObject("MainThreadDispatcher");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<MainThreadDispatcher>();
				}
				return instance;
			}
		}

		public static new Coroutine StartCoroutine(IEnumerator routine)
		{
			return ((MonoBehaviour)Instance).StartCoroutine(routine);
		}

		/// <summary>Calls tick once each frame (after Update, as coroutines run) until the token is cancelled.</summary>
		internal static void EveryFrame(CancellationToken token, Action tick)
		{
			StartCoroutine(Frames(token, tick));
		}

		static IEnumerator Frames(CancellationToken token, Action tick)
		{
			while (true)
			{
				yield return null;
				if (token.IsCancellationRequested) yield break;
				tick();
			}
		}

		/// <summary>Calls action once the engine's Time has moved on by seconds, unless the token is cancelled first.</summary>
		internal static void After(float seconds, CancellationToken token, Action action)
		{
			StartCoroutine(Wait(seconds, token, action));
		}

		static IEnumerator Wait(float seconds, CancellationToken token, Action action)
		{
			float elapsed = 0f;
			while (elapsed < seconds)
			{
				yield return null;
				if (token.IsCancellationRequested) yield break;
				elapsed += Time.deltaTime;
			}
			action();
		}
	}
}
