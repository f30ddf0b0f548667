// Stand-in for the Unity engine (UnityEngine): Input, whose state the host sets through EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		RightShift = 303, LeftShift, RightControl, LeftControl,
		Mouse0 = 323, Mouse1, Mouse2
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
		public static bool GetKey(KeyCode k) { return nowKeys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return nowKeys.Contains(k) && !prevKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !nowKeys.Contains(k) && prevKeys.Contains(k); }
		public static bool GetKey(string name) { return GetButton(name); }
		public static bool GetKeyDown(string name) { return GetButtonDown(name); }
		public static bool GetButton(string name) { return nowNamed.Contains(name); }
		public static bool GetButtonDown(string name) { return nowNamed.Contains(name) && !prevNamed.Contains(name); }
		public static bool GetButtonUp(string name) { return !nowNamed.Contains(name) && prevNamed.Contains(name); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0f; }
		public static float GetAxisRaw(string name) { float v = GetAxis(name); return v > 0 ? 1f : v < 0 ? -1f : 0f; }
		public static bool anyKey { get { return nowKeys.Count > 0 || nowButtons[0] || nowButtons[1] || nowButtons[2]; } }
		public static bool anyKeyDown { get { foreach (KeyCode k in nowKeys) if (!prevKeys.Contains(k)) return true; return GetMouseButtonDown(0) || GetMouseButtonDown(1) || GetMouseButtonDown(2); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int i) { return touchList[i]; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static bool multiTouchEnabled { get; set; }
		public static bool touchSupported { get { return true; } }
		public static Vector3 acceleration { get { return accel; } }
	}
}
