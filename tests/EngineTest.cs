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
}
