/*
 * Downloads the configured packages one at a time. Each "page/<name>" bundle that is already
 * cached is skipped, and each missing one is fetched without loading its asset into memory. Each
 * handled bundle is unloaded before the next step. The constructor queues
 * settings.packagesToDownload and forwards the manager's progress. It also starts manifest
 * initialization if the manager isn't ready. When the queue runs out, downloadComplete fires and
 * then the caller's callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using AssetBundles;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace assetControl
{
    public class PackageDownloader: IPackageDownloader
    {
        private AssetBundleManagerSingle abm;
        private PackageSettings settings;

        /// <summary>
        /// Filled once in the constructor and consumed by RunQueue. A second LoadQueue after
        /// completion finds it empty and completes at once.
        /// </summary>
        private Queue<string> listToGet = new Queue<string> ();
        public BehaviorSubject<float> downloadProgress = new BehaviorSubject<float> ( 0f );
        public Subject<Unit> downloadComplete = new Subject<Unit> ();

        public PackageDownloader ( AssetBundleManagerSingle manager )
        {
            abm = manager;

            settings = PackageSettings.Instance;
            listToGet = new Queue<string> ( settings.packagesToDownload );

            abm.currentDlProgress.Subscribe ( f => { downloadProgress.OnNext ( f ); } );

            if ( !abm.isInitalized )
            {
                AssetBundleLoadManifestOperation request = abm.Initialize ();
                MainThreadDispatcher.StartCoroutine ( request );
            }
        }


        /// <summary>
        /// AssetController turns this count into a 0–1 progress value.
        /// </summary>
        public int Remaining { get { return listToGet.Count; } }

        public AssetBundleManagerSingle AssetBundleManager { get { return abm; } }


        public void Initalize ( Action cb )
        {
            Debug.Log ( "Iinit" );
        }

        public void LoadQueue ( Action cb )
        {
            string pageName = string.Empty;
            RunQueue ( cb, pageName );
        }

        /// <summary>
        /// Each step receives the previous page's name and unloads that bundle first. The empty
        /// string passed by LoadQueue marks the first step.
        /// </summary>
        void RunQueue ( Action cb, string pageName )
        {
            if ( pageName != string.Empty )
                abm.UnloadAssetBundle ( "page/" + pageName );

            if ( listToGet.Count == 0 )
            {
                // The subject fires before cb, so subscribers such as AssetController.LoadQueue
                // see completion first.
                downloadComplete.OnNext ( new Unit () );
                cb ();
            }
            else
            {
                pageName = listToGet.Dequeue ();
                pageName = pageName.ToLower ();

                if ( IsStillCached ( pageName ) )
                {
                    Debug.Log ( pageName + " Is cached" );
                    // Cached pages recurse synchronously, so a run of n cached pages nests n calls
                    // deep.
                    RunQueue ( cb, pageName );
                }
                else
                {
                    Debug.Log ( pageName + "XXX of " + listToGet.Count );
                    // On success, the queue continues with this pageName so its bundle is unloaded
                    // next. On error, it logs, re-enables the navigation buttons and leaves the
                    // rest of the queue waiting.
                    AssetBundleLoadAssetOperation request = abm.LoadAssetAsync ( "page/" + pageName, pageName, typeof ( GameObject ),
                        () => { RunQueue ( cb, pageName ); },
                        () => { Debug.Log ( "Err?" ); PostLoadPage.navButtonState.OnNext ( true ); } );
                    // Set before the coroutine starts, so the flag is already in place when the
                    // operation first runs.
                    request.dontLoatIntoMemory = true;
                    MainThreadDispatcher.StartCoroutine ( request );
                }
            }
        }




        #region EnouphSpace

        public bool IsStillCached ( string pageName )
        {
            return AssetBundleManager.CheckIfBundleCached ( "page/" + pageName );
        }


        public bool EnoughSpace ()
        {
            Debug.Log ( "[Cache] " + Caching.spaceFree + " F:" + ( Caching.spaceFree > settings.spaceNeeded ) );

            // Same strict comparison as AssetController: equal space is not enough.
            return Caching.spaceFree > settings.spaceNeeded;
        }

        /// <summary>
        /// Blocking check identical to AssetController's: any exception or a response without
        /// headers gives false.
        /// </summary>
        public static bool CheckForInternetConnection ()
        {
            WebClient client = null;
            Stream stream = null;
            try
            {
                client = new WebClient ();
                stream = client.OpenRead ( PackageSettings.Instance.connectionCheckUrl );
                return client.ResponseHeaders != null && client.ResponseHeaders.Count > 0;
            }
            catch
            {
                return false;
            }
            finally
            {
                if ( client != null )
                    client.Dispose ();
                if ( stream != null )
                    stream.Dispose ();
            }
        }

        #endregion
    }
}
