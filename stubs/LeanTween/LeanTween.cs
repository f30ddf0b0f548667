// Stand-in for LeanTween (outside library): only the members src/ calls. Tweens run on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeInOutExpo }

/// <summary>One running tween: its target, its length, its ease and its callbacks.</summary>
public class LTDescr
{
	static int lastId;
	public int id;
	public Action onComplete;
	internal Action<object> onCompleteObject;
	internal Action<float> onUpdate;
	internal GameObject target;
	internal float time, passed;
	internal bool paused, started;
	internal LeanTweenType ease;
	// Called on the first step: reads the start value and returns what applies an eased ratio.
	internal Func<Action<float>> begin;
	internal Action<float> apply;

	internal LTDescr(GameObject target, float time, Func<Action<float>> begin)
	{
		id = ++lastId;
		this.target = target;
		this.time = time;
		this.begin = begin;
	}

	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
	public LTDescr setOnComplete(Action<object> action) { onCompleteObject = action; return this; }
	public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
	public LTDescr pause() { paused = true; return this; }
	public LTDescr resume() { paused = false; return this; }

	/// <summary>Advances by dt; returns true once the tween has reached its end.</summary>
	internal bool Step(float dt)
	{
		if (!started)
		{
			started = true;
			apply = begin();
		}
		passed += dt;
		float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
		apply(Ease(ease, t));
		return t >= 1f;
	}

	static float Ease(LeanTweenType type, float t)
	{
		switch (type)
		{
			case LeanTweenType.easeInQuad: return t * t;
			case LeanTweenType.easeOutQuad: return -t * (t - 2f);
			case LeanTweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
			case LeanTweenType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			case LeanTweenType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 0.5f * (2f - (float)Math.Pow(2, -20 * t + 10));
			default: return t;
		}
	}
}

public static class LeanTween
{
	static LeanTweenRunner runner;

	static LTDescr Add(GameObject target, float time, Func<Action<float>> begin)
	{
		if (runner == null)
		{
			var go = new GameObject("~LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		var d = new LTDescr(target, time, begin);
		// Tweens are kept in a list with no limit here, unlike LeanTween, which holds a fixed pool
		// of tweens (400 by default) and logs an error once that pool is full.
		runner.tweens.Add(d);
		return d;
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		return Add(go, time, () => { Vector3 from = go.transform.position; return t => go.transform.position = Vector3.LerpUnclamped(from, to, t); });
	}

	public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
	{
		return Add(go, time, () => { Vector3 from = go.transform.localPosition; return t => go.transform.localPosition = Vector3.LerpUnclamped(from, to, t); });
	}

	public static LTDescr moveX(GameObject go, float to, float time)
	{
		return Add(go, time, () =>
		{
			float from = go.transform.position.x;
			return t => { Vector3 p = go.transform.position; p.x = from + (to - from) * t; go.transform.position = p; };
		});
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		return Add(go, time, () => { Vector3 from = go.transform.localScale; return t => go.transform.localScale = Vector3.LerpUnclamped(from, to, t); });
	}

	public static LTDescr scaleX(GameObject go, float to, float time)
	{
		return Add(go, time, () =>
		{
			float from = go.transform.localScale.x;
			return t => { Vector3 s = go.transform.localScale; s.x = from + (to - from) * t; go.transform.localScale = s; };
		});
	}

	/// <summary>Tweens a number; each step hands the value to the setOnUpdate callback.</summary>
	public static LTDescr value(GameObject go, float from, float to, float time)
	{
		LTDescr d = null;
		d = Add(go, time, () => t => { if (d.onUpdate != null) d.onUpdate(from + (to - from) * t); });
		return d;
	}

	public static LTDescr value(GameObject go, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(go, from, to, time).setOnUpdate(callOnUpdate);
	}

	/// <summary>Tweens the colour of the object's SpriteRenderer, or else of its renderer's material.</summary>
	public static LTDescr color(GameObject go, Color to, float time)
	{
		return Add(go, time, () =>
		{
			var sprite = go.GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				Color s = sprite.color;
				return t => sprite.color = Color.Lerp(s, to, t);
			}
			var rend = go.GetComponent<Renderer>();
			Color from = rend.material.color;
			return t => rend.material.color = Color.Lerp(from, to, t);
		});
	}

	public static void cancel(int id)
	{
		if (runner != null) runner.tweens.RemoveAll(d => d.id == id);
	}

	public static void cancel(GameObject go)
	{
		if (runner != null) runner.tweens.RemoveAll(d => d.target == go);
	}
}

/// <summary>The hidden object that steps every tween once a frame.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
	internal readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update()
	{
		foreach (var d in tweens.ToArray())
		{
			if (!tweens.Contains(d) || d.paused) continue;
			if (d.target == null) { tweens.Remove(d); continue; }
			if (!d.Step(Time.deltaTime)) continue;
			tweens.Remove(d);
			if (d.onComplete != null) d.onComplete();
			if (d.onCompleteObject != null) d.onCompleteObject(null);
		}
	}
}
