using System;
using UnityEngine;

// The start: does the host's part. It builds the first scene's objects, runs frames and prints what the game logs.
public static class Program
{
	public static void Main()
	{
		EngineHost.EchoLog = true;
		EngineHost.Reset();

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();

		// A few toys of the first scene: a dial that turns, and a crate that can be dragged.
		GameObject dial = new GameObject("Dial");
		dial.AddComponent<Rotate>();
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<BoxCollider2D>();
		crate.AddComponent<Rigidbody2D>().gravityScale = 0f;
		crate.AddComponent<DragRigidWithMouse>();

		EngineHost.RunFor(1f);
		EngineHost.MouseDown(Camera.main.WorldToScreenPoint(crate.transform.position));
		EngineHost.Step();
		EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0)));
		EngineHost.RunFor(1f);
		EngineHost.MouseUp();
		EngineHost.Step();

		Console.WriteLine("Dial turned to " + dial.transform.eulerAngles.y.ToString("F0") + " degrees; crate dragged to " + crate.transform.position + ".");
		Console.WriteLine("Frames run: " + Time.frameCount);
	}
}
