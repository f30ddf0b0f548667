// Stand-in for the Unity engine (UnityEngine): the host's own controls (not Unity API) and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<Type, bool> editModeTypes = new Dictionary<Type, bool>();
		static bool editMode;
		static GameObject pressed;

		/// <summary>Everything the game logged, in order ("Log: ...", "Warning: ...", "Error: ...").</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Prints the game's log to the console as it comes (the start turns it on).</summary>
		public static bool EchoLog;
		/// <summary>When true, an exception inside a message is rethrown instead of logged.</summary>
		public static bool ThrowExceptions;
		/// <summary>Every URL that Application.OpenURL was asked to open.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Every Application.ExternalCall, as "name(arg, ...)" ("name" when it has no arguments).</summary>
		public static readonly List<string> ExternalCalls = new List<string>();
		/// <summary>What the last OnGUI pass drew, in order: "Label: text" or "Button: text".</summary>
		public static IList<string> GUIDrawn { get { return GUI.drawn; } }
		/// <summary>Presses the GUI button with this label: it answers true in the next frame's OnGUI pass.</summary>
		public static void PressGUIButton(string label) { GUI.Press(label); }
		/// <summary>Raised by Reset, so that other stand-ins clear their own state.</summary>
		public static event Action OnReset;
		/// <summary>Raised once per frame after LateUpdate: frame-driven stand-ins hook here.</summary>
		public static event Action OnFrameEnd;
		internal static string ActiveSceneName = "Main";

		class InvokeEntry { public MonoBehaviour mb; public string name; public float time; }

		// ---- Host controls ----

		/// <summary>Clears the engine between tests: objects, time, input, prefs, assets and scenes.</summary>
		public static void Reset()
		{
			// Unloads the scene as Unity does: OnDisable and OnDestroy on every object, then nothing is left.
			ThrowExceptions = false;
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parentRef == null) DestroyNow(go);
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear();
			assets.Clear(); scenes.Clear(); Log.Clear(); OpenedUrls.Clear(); ExternalCalls.Clear(); GUI.Reset();
			editMode = false; pressed = null; ThrowExceptions = false;
			ActiveSceneName = "Main";
			Time.Reset(); Input.Reset(); Screen.Reset(); Physics2D.Reset(); Camera.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			if (OnReset != null) OnReset();
		}

		/// <summary>Runs one frame of dt seconds (1/60 s if not given).</summary>
		public static void Step(float dt = 1f / 60f)
		{
			Input.BeginFrame();
			Time.BeginFrame(dt);
			RunStarts();
			if (!editMode)
			{
				while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
				{
					Time.BeginFixed();
					foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "FixedUpdate", null);
					Physics2D.Simulate(Time.fixedDeltaTime);
					ResumeCoroutines(3);
					Time.EndFixed();
				}
				MouseEvents();
			}
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "Update", null);
			ResumeCoroutines(0);
			RunInvokes();
			foreach (MonoBehaviour mb in Live()) if (mb.started) Messages.Call(mb, "LateUpdate", null);
			GUI.Pass(Live());
			if (OnFrameEnd != null) OnFrameEnd();
			ResumeCoroutines(2);
			RunDestroys();
		}
		/// <summary>Runs n frames of dt seconds each.</summary>
		public static void Frames(int n, float dt = 1f / 60f) { for (int i = 0; i < n; i++) Step(dt); }
		/// <summary>Runs frames until the given seconds of game time have passed.</summary>
		public static void RunFor(float seconds, float dt = 1f / 60f)
		{
			float end = Time.time + seconds - 1e-5f;
			while (Time.time < end) Step(dt);
		}

		/// <summary>Edit mode: Application.isPlaying is false and only [ExecuteInEditMode] scripts run.
		/// Leaving it is entering play mode: every script is woken again, as a scene reload would.</summary>
		public static bool EditMode
		{
			get { return editMode; }
			set
			{
				if (editMode == value) return;
				editMode = value;
				if (!value)
				{
					foreach (GameObject go in objects.ToArray())
					{
						go.wasActive = false;
						// Entering play mode reloads the scene from what was saved: its fields pass through serialization.
						foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>())
						{
							mb.awoken = mb.started = mb.enabledCalled = false;
							Cloner.CopyFields(mb, mb, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
						}
					}
					foreach (GameObject go in objects.ToArray()) if (go.transform.parentRef == null) RefreshActive(go);
				}
			}
		}

		// Input: the mouse in screen pixels.
		public static void SetMousePosition(Vector3 screen) { Input.mousePos = screen; }
		public static void SetMouseButton(int button, bool down) { Input.buttons[button] = down; }
		public static void MouseDown(Vector3 screen) { SetMousePosition(screen); SetMouseButton(0, true); }
		public static void MouseUp() { SetMouseButton(0, false); }
		/// <summary>Presses and releases the left button over a screen point, one frame each.</summary>
		public static void Click(Vector3 screen) { MouseDown(screen); Step(); MouseUp(); Step(); }
		/// <summary>Presses and releases over a world point, seen through Camera.main.</summary>
		public static void ClickWorld(Vector3 world) { Click(Camera.main.WorldToScreenPoint(world)); }
		public static void SetAxis(string name, float value) { Input.axes[name] = value; }
		// Input: keys (Escape is Android's back key), named buttons such as "Fire1" or "Jump", the touches on the
		// screen and the device's tilt. Each stands as set until the host changes it.
		public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
		public static void SetButton(string name, bool down) { if (down) Input.namedButtons.Add(name); else Input.namedButtons.Remove(name); }
		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }
		public static void SetAcceleration(Vector3 a) { Input.accel = a; }
		/// <summary>The app gains or loses the focus: OnApplicationFocus goes to every live script, as Unity sends it.</summary>
		public static void SetFocus(bool focus) { foreach (MonoBehaviour mb in Live()) Messages.Call(mb, "OnApplicationFocus", focus); }
		/// <summary>Keeps the persistent data folder (PlayerPrefs, the bundle cache) at this path, as a device keeps it
		/// from one launch to the next. Reset gives a fresh temporary folder again.</summary>
		public static void SetPersistentDataPath(string path) { Application.persistentPath = path; }

		/// <summary>Registers an asset under a path, as Resources would find it. A GameObject becomes a prefab:
		/// it leaves the scene, gets no messages, and its root counts as active so that copies are.</summary>
		public static void RegisterAsset(string path, Object asset)
		{
			GameObject go = asset as GameObject;
			if (go != null) MakePrefab(go);
			if (string.IsNullOrEmpty(asset.name)) asset.name = Path.GetFileName(path);
			assets[path] = asset;
		}
		public static GameObject MakePrefab(GameObject go)
		{
			go.transform.SetParent(null, true);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) { t.gameObject.isAsset = true; objects.Remove(t.gameObject); }
			go.activeSelfFlag = true;
			return go;
		}
		internal static Object FindAsset(string path)
		{
			Object o;
			return assets.TryGetValue(path, out o) && !Object.IsNull(o) ? o : null;
		}
		internal static IEnumerable<KeyValuePair<string, Object>> Assets { get { return assets; } }

		/// <summary>Registers a scene by name: its builder creates the scene's objects when it loads.</summary>
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		internal static Action FindScene(string name) { Action a; return scenes.TryGetValue(name, out a) ? a : null; }
		internal static IEnumerable<string> SceneNames { get { return scenes.Keys; } }

		// ---- Internals used by the other engine files ----

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToArray(); }
		internal static void Register(GameObject go) { objects.Add(go); }

		internal static bool RunsNow(MonoBehaviour mb)
		{
			if (!editMode) return true;
			Type t = mb.GetType();
			bool runs;
			if (!editModeTypes.TryGetValue(t, out runs))
				editModeTypes[t] = runs = t.GetCustomAttributes(typeof(ExecuteInEditMode), true).Length > 0;
			return runs;
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.wasActive) continue;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.enabledFlag && mb.awoken && RunsNow(mb)) list.Add(mb);
				}
			}
			// Checked again as the frame goes, so a script disabled earlier in the frame gets no more messages.
			return list.Where(mb => mb.isActiveAndEnabled);
		}

		static void RunStarts()
		{
			// Scripts created by a Start get theirs in the same pass, as Unity does before the first Update.
			for (int guard = 0; guard < 10; guard++)
			{
				var todo = Live().Where(mb => !mb.started).ToList();
				if (todo.Count == 0) return;
				foreach (MonoBehaviour mb in todo)
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					Messages.Call(mb, "Start", null);
				}
			}
		}

		// Wakes (Awake, OnEnable) or puts to sleep (OnDisable) every object under go whose activeInHierarchy changed.
		internal static void RefreshActive(GameObject go)
		{
			if (go.destroyed || go.isAsset || !objects.Contains(go) && !go.wasActive) { RefreshChildren(go); return; }
			bool act = go.activeInHierarchy;
			if (act && !go.wasActive)
			{
				go.wasActive = true;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed || !RunsNow(mb)) continue;
					if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
					if (mb.enabledFlag && !mb.enabledCalled && go.activeInHierarchy) { mb.enabledCalled = true; Messages.Call(mb, "OnEnable", null); }
				}
			}
			else if (!act && go.wasActive)
			{
				go.wasActive = false;
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null) continue;
					foreach (Coroutine co in mb.coroutines) co.finished = true;
					if (mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable", null); }
				}
			}
			RefreshChildren(go);
		}
		static void RefreshChildren(GameObject go) { foreach (Transform t in go.transform.children.ToArray()) RefreshActive(t.gameObject); }

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			GameObject go = c.gameObject;
			// An object active in the scene wakes an added script at once, as Unity does, even before its own
			// wake-up comes round (a child whose parent's Awake adds to it on entering play mode or Instantiate).
			if (mb == null || !(go.wasActive || go.activeInHierarchy && !go.isAsset && objects.Contains(go)) || !RunsNow(mb)) return;
			mb.awoken = true;
			Messages.Call(mb, "Awake", null);
			if (mb.enabledFlag && !mb.destroyed && go.activeInHierarchy) { mb.enabledCalled = true; Messages.Call(mb, "OnEnable", null); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !b.gameObject.wasActive || !RunsNow(mb)) return;
			if (b.enabledFlag && !mb.enabledCalled)
			{
				if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
				mb.enabledCalled = true; Messages.Call(mb, "OnEnable", null);
			}
			else if (!b.enabledFlag && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable", null); }
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			if (pendingDestroys.Any(p => ReferenceEquals(p.Key, o))) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(o, t <= 0f ? float.MinValue : Time.time + t));
		}
		static void RunDestroys()
		{
			var due = pendingDestroys.Where(p => p.Value <= Time.time).ToList();
			foreach (var p in due) pendingDestroys.Remove(p);
			foreach (var p in due) if (!Object.IsNull(p.Key)) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object o)
		{
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable", null); }
				}
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken) Messages.Call(mb, "OnDestroy", null);
					Finish(c);
				}
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
				go.destroyed = true;
				go.wasActive = false;
				objects.Remove(go);
				if (pressed == go) pressed = null;
			}
			else if (comp != null)
			{
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.enabledCalled) { mb.enabledCalled = false; Messages.Call(mb, "OnDisable", null); }
				if (mb != null && mb.awoken) Messages.Call(mb, "OnDestroy", null);
				Finish(comp);
				comp.gameObject.components.Remove(comp);
			}
			else o.destroyed = true;
		}
		static void Finish(Component c)
		{
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			foreach (Coroutine co in mb.coroutines) co.finished = true;
			invokes.RemoveAll(i => i.mb == mb);
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy && !editMode)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.finished)
			{
				if (Object.IsNull(c.owner)) { c.finished = true; break; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					c.finished = true;
					if (ThrowExceptions) throw;
					Debug.LogException(e);
					break;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.finished = true;
					continue;
				}
				object cur = top.Current;
				c.waitFrame = Time.frameCount;
				if (cur is WaitForSeconds) { c.waitKind = 1; c.waitUntil = Time.time + ((WaitForSeconds)cur).seconds; return; }
				if (cur is WaitForEndOfFrame) { c.waitKind = 2; return; }
				if (cur is WaitForFixedUpdate) { c.waitKind = 3; return; }
				if (cur is Coroutine) { if (((Coroutine)cur).finished) continue; c.waitKind = 4; c.waitOn = (Coroutine)cur; return; }
				if (cur is AsyncOperation) { c.waitKind = 5; c.waitOp = (AsyncOperation)cur; return; }
				if (cur is IEnumerator) { c.stack.Push((IEnumerator)cur); continue; }
				c.waitKind = 0;
				return;
			}
			coroutines.Remove(c);
			if (!Object.IsNull(c.owner)) c.owner.coroutines.Remove(c);
		}

		static void ResumeCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.finished) { coroutines.Remove(c); c.owner.coroutines.Remove(c); continue; }
				bool go;
				switch (c.waitKind)
				{
					case 0: go = phase == 0 && c.waitFrame < Time.frameCount; break;
					case 1: go = phase == 0 && Time.time >= c.waitUntil - 1e-5f; break;
					case 2: go = phase == 2; break;
					case 3: go = phase == 3; break;
					case 4: go = phase == 0 && c.waitOn.finished; break;
					default: go = phase == 0 && c.waitOp.isDone; break;
				}
				if (go) Advance(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string name, float time)
		{
			invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name) { invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name)); }
		static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.OrderBy(x => x.time).ToArray())
			{
				if (!invokes.Contains(i) || i.time > Time.time + 1e-5f) continue;
				if (Object.IsNull(i.mb)) { invokes.Remove(i); continue; }
				invokes.Remove(i);
				if (!Messages.Call(i.mb, i.name, null)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---- Mouse: OnMouseDown, OnMouseDrag, OnMouseUp, OnMouseUpAsButton on the collider under the pointer ----

		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				pressed = Physics2D.TopmostUnderScreenPoint(Input.mousePosition);
				if (pressed != null) SendMouse(pressed, "OnMouseDown");
			}
			else if (Input.GetMouseButton(0) && pressed != null) SendMouse(pressed, "OnMouseDrag");
			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				GameObject was = pressed;
				pressed = null;
				SendMouse(was, "OnMouseUp");
				if (Physics2D.TopmostUnderScreenPoint(Input.mousePosition) == was) SendMouse(was, "OnMouseUpAsButton");
			}
		}
		static void SendMouse(GameObject go, string msg) { if (!Object.IsNull(go) && go.activeInHierarchy) Messages.Send(go, msg, null, false); }
	}
}
