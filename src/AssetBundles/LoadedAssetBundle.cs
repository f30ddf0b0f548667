/*
 * Pairs a loaded AssetBundle with a reference count that starts at 1, so the creator counts as the
 * first reference.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UObject = UnityEngine.Object;

namespace AssetBundles {
	public class LoadedAssetBundle {
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle) {
			m_AssetBundle = assetBundle;
			m_ReferencedCount = 1;
		}
	}
}
