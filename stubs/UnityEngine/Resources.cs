// Stand-in for the Unity engine (UnityEngine): Resources, loading the assets the host registered and the data
// files of src/Resources (copied next to the assemblies; an .anim there is a blank clip). Art that isn't there is
// a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes", ".xml", ".html", ".htm" };
		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object registered = EngineHost.FindAsset(path);
			if (registered != null)
			{
				if (type.IsInstanceOfType(registered)) return registered;
				if (registered is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)registered).GetComponent(type);
				if (registered is Texture2D && type == typeof(Sprite)) { Texture2D t = (Texture2D)registered; return Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f)); }
				return null;
			}
			Object settings = ScriptableAssets.Load(path, type);
			if (settings != null) return settings;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return TextAsset.FromBytes(Path.GetFileName(path), File.ReadAllBytes(file));
				}
			}
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(AnimationClip)) && File.Exists(Path.Combine(Folder, path + ".anim"))) return new AnimationClip { name = name };
			if (type == typeof(Sprite)) return Sprite.Blank(name);
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
			Func<string, Object> blank;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle); // lets the type register its placeholder
			if (Placeholders.TryGetValue(type, out blank)) return blank(name);
			return null;
		}
		/// <summary>Blank placeholders by type, for art kinds that later parts of the engine add (audio clips).</summary>
		internal static readonly Dictionary<Type, Func<string, Object>> Placeholders = new Dictionary<Type, Func<string, Object>>();

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync(string path, Type type)
		{
			ResourceRequest r = new ResourceRequest { asset = Load(path, type) };
			r.Complete();
			return r;
		}
		public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }
	}
}
