// Stand-in for the Unity engine (UnityEngine): AssetBundle, AssetBundleRequest, AssetBundleManifest, Hash128 and Caching.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Engine data isn't rebuilt: a bundle is a file, and its assets are the ones the host registered under the
	/// bundle's name (EngineHost.RegisterAsset("page/p1/p1", prefab) is asset "p1" of a bundle whose URL ends in
	/// "page/p1"). A manifest bundle's file is plain text: one "bundleName hash" line for each bundle.
	/// </summary>
	public class AssetBundle : Object
	{
		readonly string path;
		readonly byte[] data;
		internal AssetBundle(string urlPath, byte[] data) { path = "/" + urlPath.Trim('/'); this.data = data; name = urlPath.Trim('/'); }

		public Object LoadAsset(string name, Type type)
		{
			if (IsNull(this)) return null;
			if (type == typeof(AssetBundleManifest)) return AssetBundleManifest.FromText(Encoding.UTF8.GetString(data));
			foreach (KeyValuePair<string, Object> kv in EngineHost.Assets)
			{
				string key = kv.Key;
				if (key.Length <= name.Length || !key.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase)) continue;
				string owner = key.Substring(0, key.Length - name.Length - 1);
				if (path.EndsWith("/" + owner.Trim('/'), StringComparison.OrdinalIgnoreCase) && type.IsInstanceOfType(kv.Value) && !IsNull(kv.Value)) return kv.Value;
			}
			return null;
		}
		public AssetBundleRequest LoadAssetAsync(string name, Type type)
		{
			AssetBundleRequest r = new AssetBundleRequest { asset = LoadAsset(name, type) };
			r.Complete();
			return r;
		}
		/// <summary>The bundle is gone afterwards (it compares equal to null); loaded assets stay.</summary>
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		readonly Dictionary<string, Hash128> hashes = new Dictionary<string, Hash128>(StringComparer.OrdinalIgnoreCase);
		internal static AssetBundleManifest FromText(string text)
		{
			AssetBundleManifest m = new AssetBundleManifest { name = "AssetBundleManifest" };
			foreach (string line in text.Split('\n'))
			{
				string[] parts = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length >= 2) m.hashes[parts[0]] = Hash128.Parse(parts[1]);
			}
			return m;
		}
		/// <summary>The bundle's hash; a zero hash for a bundle the manifest doesn't list.</summary>
		public Hash128 GetAssetBundleHash(string assetBundleName)
		{
			Hash128 h;
			return hashes.TryGetValue(assetBundleName, out h) ? h : default(Hash128);
		}
	}

	/// <summary>128 bits written as 32 hex digits.</summary>
	public struct Hash128 : IEquatable<Hash128>
	{
		readonly ulong hi, lo;
		Hash128(ulong hi, ulong lo) { this.hi = hi; this.lo = lo; }
		/// <summary>Reads up to 32 hex digits (missing ones count as 0); parsing stops at the first non-hex character.</summary>
		public static Hash128 Parse(string hashString)
		{
			string s = (hashString ?? "").Trim();
			int n = 0;
			while (n < s.Length && n < 32 && Uri.IsHexDigit(s[n])) n++;
			s = s.Substring(0, n).PadRight(32, '0');
			return new Hash128(ulong.Parse(s.Substring(0, 16), NumberStyles.HexNumber), ulong.Parse(s.Substring(16), NumberStyles.HexNumber));
		}
		public override string ToString() { return hi.ToString("x16") + lo.ToString("x16"); }
		public bool Equals(Hash128 o) { return hi == o.hi && lo == o.lo; }
		public override bool Equals(object o) { return o is Hash128 && Equals((Hash128)o); }
		public override int GetHashCode() { return (hi ^ lo).GetHashCode(); }
	}

	/// <summary>The bundle cache: a folder "UnityCache" under the persistent data folder, one file for each URL path and hash.</summary>
	public static class Caching
	{
		static string Root { get { return Path.Combine(Application.persistentDataPath, "UnityCache"); } }
		static string Entry(string url, Hash128 hash)
		{
			string urlPath = Uri.UnescapeDataString(new Uri(url).AbsolutePath).Trim('/').Replace("..", "_");
			return Path.Combine(Root, urlPath, hash.ToString(), "__data");
		}
		internal static void Store(string url, Hash128 hash, byte[] data)
		{
			string file = Entry(url, hash);
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, data);
		}
		internal static byte[] Read(string url, Hash128 hash) { return File.ReadAllBytes(Entry(url, hash)); }

		public static bool IsVersionCached(string url, Hash128 hash) { return File.Exists(Entry(url, hash)); }
		/// <summary>Free space on the disk that holds the persistent data folder.</summary>
		public static long spaceFree { get { return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace; } }
		/// <summary>Deletes every cached bundle.</summary>
		public static bool CleanCache()
		{
			if (Directory.Exists(Root)) Directory.Delete(Root, true);
			return true;
		}
	}
}
