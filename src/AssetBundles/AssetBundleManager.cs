namespace AssetBundles {
	/// <summary>
	/// Static face of the bundle manager most recently made (one per scene, by Util.GetABM): the same flag and
	/// the same cache check as that instance.
	/// </summary>
	public static class AssetBundleManager {
		public static AssetBundleManagerSingle Current { get; internal set; }

		public static bool isInitalized {
			get { return Current != null && Current.isInitalized; }
		}

		public static bool CheckIfBundleCached(string assetBundleName) {
			return Current != null && Current.CheckIfBundleCached(assetBundleName);
		}
	}
}
