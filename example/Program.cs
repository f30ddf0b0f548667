using System;
using UnityEngine;

// The start: does the host's part. It builds the first scene's objects, runs frames and prints what the game logs.
public static class Program
{
	public static void Main()
	{
		EngineHost.EchoLog = true;
		EngineHost.Reset();
		// A device keeps its data folder from one launch to the next: here it sits beside the start's build output.
		EngineHost.SetPersistentDataPath(System.IO.Path.Combine(AppContext.BaseDirectory, "persistent"));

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

		// The uFrame kernel boots with MenuGraphLoader; the menu views bind once it has loaded.
		Menu.Build();
		// Once the kernel is ready, the book opens on the last seen page, or on Title when there is none.
		Book.Build(Menu.Root.gameObject);

		EngineHost.RunFor(3f);
		Console.WriteLine("The book opened on " + Book.Select.SceneSelectScreen.ViewingPage + ".");
		if (PopUpManager.instance.transparencyPopUp.alpha == 1f)
		{
			Console.WriteLine("The transparency notice shows; the player presses okay.");
			Book.TransparencyOkay.onClick.Invoke();
		}
		if (PopUpManager.instance.continueScreen.alpha == 1f)
		{
			Console.WriteLine("The continue notice shows; the player presses continue.");
			Book.Continue.onClick.Invoke();
		}
		// The player opens the sound screen from the menu button, moves the music slider and closes the menu.
		Menu.OpenSound.onClick.Invoke();
		Menu.MusicSlider.value = 0.4f;
		Menu.CloseMenu.onClick.Invoke();
		EngineHost.Step();
		EngineHost.MouseDown(Camera.main.WorldToScreenPoint(crate.transform.position));
		EngineHost.Step();
		EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(2, 1, 0)));
		EngineHost.RunFor(1f);
		EngineHost.MouseUp();
		EngineHost.Step();

		Console.WriteLine("Dial turned to " + dial.transform.eulerAngles.y.ToString("F0") + " degrees; crate dragged to " + crate.transform.position + ".");

		// The player turns a page forward, then taps the tile of a paid page.
		Book.Select.ExecuteForward();
		EngineHost.RunFor(3f);
		Book.Select.tileList.viewList[3].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineHost.RunFor(3f);
		Console.WriteLine("Showing " + Book.Select.SceneSelectScreen.ViewingPage + "; last seen page saved: " + PlayerPrefs.GetString("SceneSelect-LastSeen") + ".");
		Console.WriteLine("Frames run: " + Time.frameCount);
	}
}
