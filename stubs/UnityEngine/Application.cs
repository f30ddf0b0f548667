// Stand-in for the Unity engine (UnityEngine): Application, Screen, Debug and PlayerPrefs, as src/ calls them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum SystemLanguage { Chinese = 6, English = 10, Russian = 30 }

	public static partial class Application
	{
		internal static string persistentPath;
		internal static void Reset()
		{
			persistentPath = Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			systemLanguage = SystemLanguage.English;
			platform = RuntimePlatform.LinuxPlayer;
		}
		static Application() { Reset(); }

		public static bool isPlaying { get { return !EngineHost.EditMode; } }
		/// <summary>
		/// Always false in this stub, whereas Unity reports true when the game runs inside the
		/// editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		/// <summary>
		/// Settable here and LinuxPlayer after Reset; Unity's platform is read-only and names the
		/// real player.
		/// </summary>
		public static RuntimePlatform platform { get; set; }
		public static SystemLanguage systemLanguage { get; set; }
		/// <summary>
		/// A new random folder under the temp path after each Reset, unlike Unity's fixed
		/// per-application folder.
		/// </summary>
		public static string persistentDataPath { get { Directory.CreateDirectory(persistentPath); return persistentPath; } }
		/// <summary>
		/// Only records and logs the URL; Unity opens it in the system's browser.
		/// </summary>
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void ExternalCall(string functionName, params object[] args)
		{
			// Records the call as text; Unity calls the named JavaScript function in the hosting
			// web page.
			EngineHost.ExternalCalls.Add(args.Length == 0 ? functionName : functionName + "(" + string.Join(", ", args) + ")");
		}
		// Nothing is drawn, so the shot is a blank PNG of the screen's size, written under the persistent data folder.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			int k = Math.Max(1, superSize), w = Screen.width * k, h = Screen.height * k;
			var raw = new MemoryStream();
			for (int y = 0; y < h; y++) { raw.WriteByte(0); raw.Write(new byte[w * 3], 0, w * 3); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			PngChunk(png, "IHDR", new byte[] { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 2, 0, 0, 0 });
			var z = new MemoryStream();
			using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
			PngChunk(png, "IDAT", z.ToArray());
			PngChunk(png, "IEND", new byte[0]);
			string path = Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, png.ToArray());
			Debug.Log("Screenshot written to " + path);
		}
		static void PngChunk(Stream s, string type, byte[] data)
		{
			byte[] head = { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
			byte[] body = new byte[4 + data.Length];
			System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
			data.CopyTo(body, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) { crc ^= b; for (int i = 0; i < 8; i++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
			crc = ~crc;
			s.Write(head, 0, 4); s.Write(body, 0, body.Length);
			s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc }, 0, 4);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, 1024 by 768 after Reset; Unity's are read-only.
		/// </summary>
		public static int width { get; set; }
		public static int height { get; set; }
		internal static void Reset() { width = 1024; height = 768; }
		static Screen() { Reset(); }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			string line = kind + ": " + (message == null ? "Null" : message.ToString());
			EngineHost.Log.Add(line);
			if (EngineHost.EchoLog) Console.WriteLine(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogException(Exception e) { Write("Exception", e); }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	// A real store, saved as JSON to a file in the persistent data folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		internal static void Reset() { prefs = null; loadedFrom = null; }
		static Dictionary<string, object> Store
		{
			get
			{
				if (prefs != null && loadedFrom == FilePath) return prefs;
				prefs = new Dictionary<string, object>();
				loadedFrom = FilePath;
				if (File.Exists(FilePath))
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
					{
						JsonElement e = kv.Value;
						if (e.ValueKind == JsonValueKind.String) prefs[kv.Key] = e.GetString();
						else if (e.TryGetInt32(out int i) && !e.GetRawText().Contains(".")) prefs[kv.Key] = i;
						else prefs[kv.Key] = (float)e.GetDouble();
					}
				return prefs;
			}
		}
		public static void SetInt(string key, int value) { Store[key] = value; }
		public static void SetFloat(string key, float value) { Store[key] = value; }
		public static void SetString(string key, string value) { Store[key] = value ?? ""; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Store.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Store.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void Save()
		{
			var copy = new Dictionary<string, object>(Store);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(copy));
		}
	}
}
