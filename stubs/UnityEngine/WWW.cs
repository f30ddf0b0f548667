// Stand-in for the Unity engine (UnityEngine): WWW, handing on to HttpClient; it finishes on the engine's frames.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The request starts at once on HttpClient. At each frame's end the engine waits for the answer (bounded by
	/// the client's timeout), then hands the body over at most BytesPerFrame a frame: progress and isDone move
	/// only at frame ends, so a coroutine that yields it resumes on a later frame, as in Unity.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		internal const int BytesPerFrame = 1 << 20;
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<WWW> pending = new List<WWW>();
		static WWW()
		{
			EngineHost.OnFrameEnd += () => { foreach (WWW w in pending.ToArray()) w.Advance(); };
			EngineHost.OnReset += () => pending.Clear();
		}

		Task<byte[]> fetch;
		byte[] data;
		int handed;
		string failure;
		bool done;
		bool cached;
		Hash128 cacheHash;
		AssetBundle bundle;

		public WWW(string url) : this(url, false, default(Hash128)) { }
		WWW(string url, bool cached, Hash128 hash)
		{
			this.url = url;
			this.cached = cached;
			cacheHash = hash;
			if (cached && Caching.IsVersionCached(url, hash)) data = Caching.Read(url, hash);
			else fetch = Get(url);
			pending.Add(this);
		}

		/// <summary>Takes the bundle from the cache folder when this version is there; otherwise downloads it and keeps it there.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url, true, hash); }

		static async Task<byte[]> Get(string url)
		{
			using (HttpResponseMessage resp = await client.GetAsync(url).ConfigureAwait(false))
			{
				if (!resp.IsSuccessStatusCode) throw new HttpRequestException((int)resp.StatusCode + " " + resp.ReasonPhrase);
				return await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
		}

		void Advance()
		{
			if (data == null && failure == null)
			{
				try
				{
					data = fetch.GetAwaiter().GetResult();
					if (cached) Caching.Store(url, cacheHash, data);
				}
				catch (Exception e) { failure = e is TaskCanceledException ? "Request timeout" : e.Message; }
			}
			if (failure == null) handed = Math.Min(data.Length, handed + BytesPerFrame);
			if (failure != null || handed == data.Length) { done = true; pending.Remove(this); }
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : data == null || data.Length == 0 ? 0f : (float)handed / data.Length; } }
		/// <summary>Null while running and on success; the failure's text otherwise.</summary>
		public string error { get { return done ? failure : null; } }
		public byte[] bytes { get { return done && failure == null ? data : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
		/// <summary>The downloaded bundle: a file whose assets are the ones the host registered under the bundle's name.</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || failure != null) return null;
				if (bundle == null) bundle = new AssetBundle(new Uri(url).AbsolutePath, data);
				return bundle;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public override bool keepWaiting { get { return !done; } }
		public void Dispose() { pending.Remove(this); }
	}
}

namespace UnityEngine.Networking
{
	/// <summary>src/ only names this namespace; the class makes the import resolve.</summary>
	public static class UnityWebRequest
	{
	}
}
