using System;
using UnityEngine;
using UniRx;
using AssetBundles;

namespace assetControl
{
    public class Util
    {
        public static AssetBundleManagerSingle GetABM( GameObject geo )
        {
            AssetBundleManagerSingle abm = new AssetBundleManagerSingle ();
            abm.SetSourceAssetBundleURL(PackageSettings.Instance.bundleServerUrl + PackageSettings.Instance.urlExtention +"/");

            // AddTo ends this per-frame subscription when geo is destroyed, after which the
            // manager stops updating.
            Observable.EveryUpdate().Subscribe(_ =>
            {
                abm.Update();
            }).AddTo( geo );
            return abm;
        }


        /// <summary>
        /// Indexing [0] throws ArgumentOutOfRangeException when packagesToDownload is empty.
        /// </summary>
        public static string FirstPackage {  get { return PackageSettings.Instance.packagesToDownload[0]; } }
    }

}
