// Stand-in for the Unity engine (UnityEngine.SceneManagement, and Application's LoadLevel calls): loads the scenes the host registered.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	/// <summary>
	/// Loads the scenes registered with EngineHost.RegisterScene, by name or by registration order
	/// (the build index). As in Unity, a load happens at the end of the frame it was asked in; an
	/// async one waits there while allowSceneActivation is false, with progress at 0.9. A single load
	/// first destroys the objects of every loaded scene except those kept by DontDestroyOnLoad; an
	/// additive one leaves them and the active scene as they are. The builder's objects belong to
	/// the loaded scene.
	/// </summary>
	public static class SceneManager
	{
		class Load { public string name; public LoadSceneMode mode; public AsyncOperation op; }

		static readonly List<Load> pending = new List<Load>();
		static readonly List<string> loaded = new List<string>();

		static SceneManager()
		{
			EngineHost.OnFrameEnd += RunLoads;
			EngineHost.OnReset += () => { pending.Clear(); loaded.Clear(); };
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode); }
		public static void LoadScene(int sceneBuildIndex) { Queue(NameOf(sceneBuildIndex), LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode); }

		/// <summary>Destroys the scene's objects now; false when no scene of that name is loaded.</summary>
		public static bool UnloadScene(string sceneName)
		{
			if (!IsLoaded(sceneName)) return false;
			foreach (GameObject root in Roots().Where(g => g.sceneName == sceneName).ToArray()) Object.DestroyImmediate(root);
			loaded.Remove(sceneName);
			return true;
		}

		internal static string NameOf(int index)
		{
			string[] names = EngineHost.SceneNames.ToArray();
			return index >= 0 && index < names.Length ? names[index] : "#" + index;
		}

		static bool IsLoaded(string name)
		{
			return name == EngineHost.ActiveSceneName || loaded.Contains(name) || Roots().Any(g => g.sceneName == name);
		}

		static IEnumerable<GameObject> Roots()
		{
			return EngineHost.SceneObjects().Where(g => g.transform.parent == null && !g.persistent);
		}

		static AsyncOperation Queue(string name, LoadSceneMode mode)
		{
			if (name == null || EngineHost.FindScene(name) == null)
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var load = new Load { name = name, mode = mode, op = new AsyncOperation() };
			pending.Add(load);
			return load.op;
		}

		static void RunLoads()
		{
			foreach (Load load in pending.ToArray())
			{
				if (!load.op.allowSceneActivation) { load.op.progress = 0.9f; continue; }
				pending.Remove(load);
				string active = EngineHost.ActiveSceneName;
				if (load.mode == LoadSceneMode.Single)
				{
					foreach (GameObject root in Roots().ToArray()) Object.DestroyImmediate(root);
					loaded.Clear();
					active = load.name;
				}
				EngineHost.ActiveSceneName = load.name;
				if (!loaded.Contains(load.name)) loaded.Add(load.name);
				try { EngineHost.FindScene(load.name)(); }
				finally { EngineHost.ActiveSceneName = active; }
				load.op.Complete();
			}
		}
	}
}

namespace UnityEngine
{
	public static partial class Application
	{
		public static string loadedLevelName { get { return EngineHost.ActiveSceneName; } }
		public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
		public static void LoadLevelAdditive(string name) { SceneManager.LoadScene(name, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAsync(string name) { return SceneManager.LoadSceneAsync(name); }
	}
}
