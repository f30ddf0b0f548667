// Stand-in for the Unity engine (UnityEngine): Input, whose state the host sets through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Only Began and Ended exist in this stub, whereas Unity's TouchPhase also has Moved,
	/// Stationary and Canceled.
	/// </summary>
	public enum TouchPhase { Began, Ended }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public static class Input
	{
		internal static Vector3 mousePos;
		internal static bool[] buttons = new bool[3], prevButtons = new bool[3], nowButtons = new bool[3];
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>(), nowKeys = new HashSet<KeyCode>();
		internal static HashSet<string> namedButtons = new HashSet<string>(), prevNamed = new HashSet<string>(), nowNamed = new HashSet<string>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Touch[] touchList = new Touch[0];
		internal static Vector3 accel;

		internal static void Reset()
		{
			mousePos = Vector3.zero; accel = Vector3.zero;
			buttons = new bool[3]; prevButtons = new bool[3]; nowButtons = new bool[3];
			keys.Clear(); prevKeys.Clear(); nowKeys.Clear(); namedButtons.Clear(); prevNamed.Clear(); nowNamed.Clear();
			axes.Clear(); touchList = new Touch[0];
		}
		// The state the host set becomes this frame's; the last frame's is kept for Down and Up.
		internal static void BeginFrame()
		{
			prevButtons = nowButtons; nowButtons = (bool[])buttons.Clone();
			prevKeys = nowKeys; nowKeys = new HashSet<KeyCode>(keys);
			prevNamed = nowNamed; nowNamed = new HashSet<string>(namedButtons);
		}

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton(int b) { return nowButtons[b]; }
		public static bool GetMouseButtonDown(int b) { return nowButtons[b] && !prevButtons[b]; }
		public static bool GetMouseButtonUp(int b) { return !nowButtons[b] && prevButtons[b]; }
		public static bool GetKeyDown(KeyCode k) { return nowKeys.Contains(k) && !prevKeys.Contains(k); }
		public static bool GetButton(string name) { return nowNamed.Contains(name); }
		public static bool GetButtonDown(string name) { return nowNamed.Contains(name) && !prevNamed.Contains(name); }
		/// <summary>
		/// An axis the host never set reads 0 here, whereas Unity throws an ArgumentException for
		/// an axis that is not set up.
		/// </summary>
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static Vector3 acceleration { get { return accel; } }
		// The stand-in makes no mouse events from touches.
		public static bool simulateMouseWithTouches { get { return false; } }
	}
}
