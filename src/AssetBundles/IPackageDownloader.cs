using System;

namespace AssetBundles {
	/// <summary>
	/// Fetches the configured page bundles into the cache.
	/// </summary>
	public interface IPackageDownloader {
		int Remaining { get; }
		AssetBundleManagerSingle AssetBundleManager { get; }
		void Initalize(Action cb);
		void LoadQueue(Action cb);
		bool IsStillCached(string pageName);
		bool EnoughSpace();
	}
}
