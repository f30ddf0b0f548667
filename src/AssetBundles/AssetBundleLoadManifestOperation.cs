/*
 * Loads an AssetBundleManifest through the full asset-load operation and, once its request
 * completes, stores it on the manager. Update runs the base load first and then publishes the
 * result, while IsDone adds error logging before the base completion check.
 */
using AssetBundles;
using System;
using UnityEngine;

namespace AssetBundles {
    public class AssetBundleLoadManifestOperation : AssetBundleLoadAssetOperationFull {
        public Action cb = () => { };
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type, AssetBundleManagerSingle abm)
            : base(bundleName, assetName, type, abm) {
        }
        public AssetBundleLoadManifestOperation(string bundleName, string assetName, Type type)
            : base(bundleName, assetName, type) {
        }
        public override bool Update() {
            base.Update();
            // Returning false tells the caller to stop updating this operation. Returning true
            // keeps it pending until the request finishes.
            if( m_Request != null && m_Request.isDone){
                m_Manager.AssetBundleManifestObject = GetAsset<AssetBundleManifest>();
                return false;
            } else {
                return true;
            }
        }
        public override bool IsDone() {
            // A download error with no request means no load request was ever made, so the error
            // is logged before the base check decides completion.
            if (m_Request == null && m_DownloadingError != null) {
                Debug.LogError(m_DownloadingError);
            }
            bool ret = base.IsDone ();
            return ret;
        }
    }

}
