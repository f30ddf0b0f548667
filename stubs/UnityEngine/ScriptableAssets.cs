// Stand-in for the Unity engine (UnityEngine): settings assets (ScriptableObject) read by Resources from plain JSON files.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// The plainest form of a ScriptableObject asset: src/Resources/NAME.json holding {"m_Script": "ClassName",
	/// "field": value, ...}. Resources.Load(NAME) makes a fresh instance of that class and sets the named fields.
	/// </summary>
	internal static class ScriptableAssets
	{
		internal static Object Load(string path, Type type)
		{
			if (type != typeof(Object) && !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			string file = Path.Combine(Resources.Folder, path + ".json");
			if (!File.Exists(file)) return null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				JsonElement script;
				if (doc.RootElement.ValueKind != JsonValueKind.Object || !doc.RootElement.TryGetProperty("m_Script", out script)) return null;
				string className = script.GetString();
				Type cls = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
				if (cls == null || !typeof(ScriptableObject).IsAssignableFrom(cls) || !type.IsAssignableFrom(cls)) return null;
				ScriptableObject so = ScriptableObject.CreateInstance(cls);
				so.name = Path.GetFileName(path);
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					FieldInfo f = cls.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null) f.SetValue(so, JsonSerializer.Deserialize(p.Value.GetRawText(), f.FieldType));
				}
				return so;
			}
		}
	}
}
