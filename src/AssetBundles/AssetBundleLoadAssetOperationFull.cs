using System;
using UnityEngine;
using UObject = UnityEngine.Object;

namespace AssetBundles {
	/// <summary>
	/// Waits in the manager's list until its bundle is loaded (or failed), then asks the bundle for the asset.
	/// With dontLoatIntoMemory it stops once the bundle is in, without loading the asset.
	/// </summary>
	public class AssetBundleLoadAssetOperationFull : AssetBundleLoadAssetOperation {
		protected string m_AssetBundleName;
		protected string m_AssetName;
		protected Type m_Type;
		protected string m_DownloadingError;
		protected AssetBundleRequest m_Request = null;
		protected AssetBundleManagerSingle m_Manager;
		bool m_BundleOnly;

		// Called by the manager once the operation leaves its list: loaded or failed.
		public Action onLoaded;
		public Action onError;

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type, AssetBundleManagerSingle abm) {
			m_AssetBundleName = bundleName;
			m_AssetName = assetName;
			m_Type = type;
			m_Manager = abm;
		}

		public AssetBundleLoadAssetOperationFull(string bundleName, string assetName, Type type)
			: this(bundleName, assetName, type, AssetBundleManager.Current) {
		}

		public override T GetAsset<T>() {
			if (m_Request != null && m_Request.isDone)
				return m_Request.asset as T;
			return null;
		}

		/// <summary>
		/// False means no more updates are needed: the request was made, the bundle is in, or it failed.
		/// </summary>
		public override bool Update() {
			if (m_Request != null || m_BundleOnly)
				return false;

			LoadedAssetBundle bundle = m_Manager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null) {
				if (dontLoatIntoMemory)
					m_BundleOnly = true;
				else
					m_Request = bundle.m_AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
				return false;
			}
			return m_DownloadingError == null;
		}

		public override bool IsDone() {
			// A failed download counts as done, so a coroutine waiting on it ends.
			if (m_Request == null && m_DownloadingError != null)
				return true;
			return m_BundleOnly || (m_Request != null && m_Request.isDone);
		}

		public override bool IsError() {
			return m_DownloadingError != null;
		}

		internal void Finish() {
			if (m_DownloadingError != null) {
				Debug.LogError(m_DownloadingError);
				if (onError != null) onError();
			} else if (onLoaded != null) {
				onLoaded();
			}
		}
	}
}
