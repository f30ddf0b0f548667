// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI and GUILayout, as src/ calls them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		// Labels the host has pressed (EngineHost.PressGUIButton): the next OnGUI pass answers them.
		static readonly List<string> presses = new List<string>();
		// What the last OnGUI pass drew, in order ("Label: ..." or "Button: ...").
		internal static readonly List<string> drawn = new List<string>();
		static List<string> drawing = new List<string>();

		internal static void Reset() { presses.Clear(); drawn.Clear(); drawing.Clear(); }
		internal static void Press(string label) { presses.Add(label); }

		// One OnGUI pass over the running scripts, after LateUpdate. A press nothing drew is lost, as a
		// click on an empty spot is.
		internal static void Pass(IEnumerable<MonoBehaviour> scripts)
		{
			drawing = new List<string>();
			foreach (MonoBehaviour mb in scripts) if (mb.started) Messages.Call(mb, "OnGUI", null);
			presses.Clear();
			drawn.Clear();
			drawn.AddRange(drawing);
		}

		internal static void Draw(string kind, string text) { drawing.Add(kind + ": " + text); }

		// A button answers true once for each press of its label.
		internal static bool Pressed(string text)
		{
			Draw("Button", text);
			return presses.Remove(text);
		}

		public static void Label(Rect position, string text) { Draw("Label", text); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.Draw("Label", text); }
		public static bool Button(string text) { return GUI.Pressed(text); }
	}
}
