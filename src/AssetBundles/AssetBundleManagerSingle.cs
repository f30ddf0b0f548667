using System;
using System.Collections.Generic;
using assetControl;
using UniRx;
using UnityEngine;

namespace AssetBundles {
	/// <summary>
	/// Loads bundles from the bundle server into the engine's cache and hands out their assets. It knows the
	/// bundles' hashes once the manifest bundle (named for the platform) has been loaded by Initialize; until then
	/// isInitalized is false and LoadAssetAsync returns null. Someone must call Update every frame (Util.GetABM).
	/// </summary>
	public class AssetBundleManagerSingle {
		string m_BaseDownloadingURL = "";
		Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
		Dictionary<string, WWW> m_DownloadingWWWs = new Dictionary<string, WWW>();
		Dictionary<string, string> m_DownloadingErrors = new Dictionary<string, string>();
		List<AssetBundleLoadOperation> m_InProgressOperations = new List<AssetBundleLoadOperation>();

		/// <summary>
		/// Progress (0..1) of the bundles downloading now, sent every frame while any is.
		/// </summary>
		public BehaviorSubject<float> currentDlProgress = new BehaviorSubject<float>(0f);

		public AssetBundleManifest AssetBundleManifestObject { get; set; }

		/// <summary>
		/// True once the manifest is loaded; the static AssetBundleManager.isInitalized reads this same flag.
		/// </summary>
		public bool isInitalized { get { return AssetBundleManifestObject != null; } }

		public AssetBundleManagerSingle() {
			AssetBundleManager.Current = this;
		}

		public void SetSourceAssetBundleURL(string absolutePath) {
			if (!absolutePath.EndsWith("/"))
				absolutePath += "/";
			m_BaseDownloadingURL = absolutePath;
		}

		public AssetBundleLoadManifestOperation Initialize() {
			return Initialize(() => { });
		}

		/// <summary>
		/// Starts loading the manifest bundle; cb runs once the manifest is stored.
		/// </summary>
		public AssetBundleLoadManifestOperation Initialize(Action cb) {
			string manifestName = GetPlatformName();
			LoadAssetBundle(manifestName, true);
			AssetBundleLoadManifestOperation operation = new AssetBundleLoadManifestOperation(manifestName, "AssetBundleManifest", typeof(AssetBundleManifest), this);
			operation.cb = cb;
			operation.onLoaded = () => { operation.cb(); };
			m_InProgressOperations.Add(operation);
			return operation;
		}

		static string GetPlatformName() {
			switch (Application.platform) {
				case RuntimePlatform.Android: return "Android";
				case RuntimePlatform.IPhonePlayer: return "iOS";
				case RuntimePlatform.WebGLPlayer: return "WebGL";
				case RuntimePlatform.WindowsPlayer: case RuntimePlatform.WindowsEditor: return "Windows";
				case RuntimePlatform.OSXPlayer: case RuntimePlatform.OSXEditor: return "OSX";
				default: return "Linux";
			}
		}

		/// <summary>
		/// Null while the manifest isn't loaded. ok runs when the asset (or, with dontLoatIntoMemory, the bundle)
		/// is in; err when the download failed.
		/// </summary>
		public AssetBundleLoadAssetOperation LoadAssetAsync(string assetBundleName, string assetName, Type type, Action ok, Action err) {
			if (!isInitalized)
				return null;
			LoadAssetBundle(assetBundleName, false);
			AssetBundleLoadAssetOperationFull operation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetName, type, this);
			operation.onLoaded = ok;
			operation.onError = err;
			m_InProgressOperations.Add(operation);
			return operation;
		}

		void LoadAssetBundle(string assetBundleName, bool isManifest) {
			LoadedAssetBundle bundle;
			if (m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle)) {
				bundle.m_ReferencedCount++;
				return;
			}
			if (m_DownloadingWWWs.ContainsKey(assetBundleName))
				return;
			// A new request retries a bundle that failed before.
			m_DownloadingErrors.Remove(assetBundleName);
			string url = m_BaseDownloadingURL + assetBundleName;
			WWW download = isManifest ? new WWW(url) : WWW.LoadFromCacheOrDownload(url, AssetBundleManifestObject.GetAssetBundleHash(assetBundleName), 0);
			m_DownloadingWWWs.Add(assetBundleName, download);
		}

		public LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error) {
			if (m_DownloadingErrors.TryGetValue(assetBundleName, out error))
				return null;
			LoadedAssetBundle bundle;
			m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle);
			return bundle;
		}

		/// <summary>
		/// The bundle is unloaded when the last of its loads is given back.
		/// </summary>
		public void UnloadAssetBundle(string assetBundleName) {
			LoadedAssetBundle bundle;
			if (!m_LoadedAssetBundles.TryGetValue(assetBundleName, out bundle))
				return;
			if (--bundle.m_ReferencedCount == 0) {
				bundle.m_AssetBundle.Unload(false);
				m_LoadedAssetBundles.Remove(assetBundleName);
			}
		}

		/// <summary>
		/// Whether the bundle's current version is in the cache. Without a manifest the hash saved at the last
		/// check is used, so this works offline.
		/// </summary>
		public bool CheckIfBundleCached(string assetBundleName) {
			// Bundle names are lower case; callers pass page names as the tiles spell them.
			assetBundleName = assetBundleName.ToLower();
			Hash128 hash = CachedHashes.GetHash(assetBundleName, AssetBundleManifestObject);
			return Caching.IsVersionCached(m_BaseDownloadingURL + assetBundleName, hash);
		}

		public void Update() {
			if (m_DownloadingWWWs.Count > 0) {
				float sum = 0f;
				foreach (WWW w in m_DownloadingWWWs.Values)
					sum += w.progress;
				currentDlProgress.OnNext(sum / m_DownloadingWWWs.Count);
			}

			List<string> finished = new List<string>();
			foreach (KeyValuePair<string, WWW> pair in m_DownloadingWWWs) {
				WWW download = pair.Value;
				if (download.error != null) {
					m_DownloadingErrors[pair.Key] = "Failed downloading bundle " + pair.Key + " from " + download.url + ": " + download.error;
					finished.Add(pair.Key);
				} else if (download.isDone) {
					m_LoadedAssetBundles[pair.Key] = new LoadedAssetBundle(download.assetBundle);
					finished.Add(pair.Key);
				}
			}
			foreach (string key in finished) {
				m_DownloadingWWWs[key].Dispose();
				m_DownloadingWWWs.Remove(key);
			}

			// Callbacks may start new operations, which are updated in this same pass.
			for (int i = 0; i < m_InProgressOperations.Count; ) {
				AssetBundleLoadOperation operation = m_InProgressOperations[i];
				if (operation.Update()) {
					i++;
					continue;
				}
				m_InProgressOperations.RemoveAt(i);
				AssetBundleLoadAssetOperationFull full = operation as AssetBundleLoadAssetOperationFull;
				if (full != null)
					full.Finish();
			}
		}
	}
}
