using System;
using UnityEngine;
using Xunit;

// The engine keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of every test: a fresh engine, as a newly loaded scene would have.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest() { EngineHost.Reset(); }
	public virtual void Dispose() { EngineHost.Reset(); }

	/// <summary>The scene's main camera: orthographic, size 5, looking down +z from z = -10.</summary>
	protected static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	protected static Vector3 Screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

	/// <summary>A clickable object at (x, y): a sprite with a box collider and the script T.</summary>
	protected static T Clickable<T>(string name, float x, float y) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	/// <summary>Presses the mouse on a world point, moves it to another in small steps, as a hand would, and lets go.</summary>
	protected static void Drag(Vector3 from, Vector3 to, int steps = 10)
	{
		EngineHost.MouseDown(Screen(from));
		EngineHost.Step();
		for (int i = 1; i <= steps; i++) { EngineHost.SetMousePosition(Screen(Vector3.Lerp(from, to, (float)i / steps))); EngineHost.Step(); }
		EngineHost.MouseUp();
		EngineHost.Step();
	}

	protected static Sequence Seq(string name, int frames)
	{
		Sequence seq = Sequence.CreateNew(name);
		seq.durationInFrames = frames;
		return seq;
	}

	/// <summary>A sprite as the project's art would give it, named for its picture.</summary>
	protected static Sprite Art(string name)
	{
		return Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
	}

	/// <summary>Runs a maker's [ExecuteInEditMode] init in edit mode, lets the designer touch up what it
	/// built (still in edit mode), then enters play mode.</summary>
	protected static void Build(Action tick, Action designer = null)
	{
		EngineHost.ThrowExceptions = true;
		EngineHost.EditMode = true;
		tick();
		EngineHost.Step();
		if (designer != null) designer();
		EngineHost.EditMode = false;
	}

	/// <summary>An After Effects animation of 60 frames (25 a second) with an element for frames from..to.</summary>
	protected static AfterEffectElement Section(string name, int from, int to)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AfterEffectAnimation>().totalFrames = 60;
		AfterEffectElement element = go.AddComponent<AfterEffectElement>();
		element.SetToPlayOnlySectionAndClampOnEnd();
		element.sectionStartFrame = from;
		element.sectionEndFrame = to;
		return element;
	}

	protected static void RunUntil(Func<bool> done, float maxSeconds)
	{
		float end = Time.time + maxSeconds;
		while (!done() && Time.time < end) EngineHost.Step();
		Assert.True(done());
	}
}
