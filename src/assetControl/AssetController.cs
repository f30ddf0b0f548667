/*
 * Decides how page prefabs are obtained. Pages listed in inStreaming load from Resources, and
 * other pages load from "page/<name>" asset bundles through a PackageDownloader. Awake publishes
 * the static instance, builds the downloader and lowercases the configured package names. Start
 * derives inStreaming from the transition tiles. LoadQueue drives the bulk download and first
 * initializes the bundle manifest if needed. Progress and completion go out through
 * downloadProgress and downloadComplete, which PostLoadPage binds to.
 */
using AssetBundles;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace assetControl
{
    public class AssetController : MonoBehaviour
    {
        public const string AssetBundlesOutputPath = "/AssetBundles/";
        public TransitonTiles tiles;
        public List<string> inStreaming = new List<string>();
        public string prefabFolderName;

        public List<string> pageLoadOrder = new List<string>();
        List<string> done = new List<string>();
        
        Queue<string> listToGet;

        /// <summary>
        /// Number of pages in pageLoadOrder, set in Start. It is the "nothing done yet" end of the
        /// progress scale and stays 0 if tiles is null.
        /// </summary>
        int queueLen;

        /// <summary>
        /// Lowercased copy of settings.packagesToDownload. GetPage lowercases the requested name
        /// too, so this membership test ignores case.
        /// </summary>
        List<string> lowerCase = new List<string>();
        GameBasics.TimeCounter tc;
        PackageSettings settings;
        public List<GameObject> buttonsToDisableDuringDL = new List<GameObject>();

        public PackageDownloader dler;

        public string assetBundleName;
        public string assetName;

        #region downloadVars
        public BehaviorSubject<float> downloadProgress = new BehaviorSubject<float>( 0f );
        public Subject<Unit> downloadComplete = new Subject<Unit>();
        #endregion

        void Awake()
        {
            // PostLoadPage reads instance in OnEnable, so this Awake has to run before that screen
            // is enabled.
            instance = this;
            settings = PackageSettings.Instance;
            // The manager is pumped every frame for as long as this GameObject lives.
            dler = new PackageDownloader ( Util.GetABM ( gameObject ) );

            foreach ( var v in settings.packagesToDownload )
                lowerCase.Add ( v.ToLower() );
        }

        private void Start ()
        {
            tc = new GameBasics.TimeCounter();

            // Without tiles, listToGet, queueLen and inStreaming keep their defaults.
            if ( tiles == null )
                return;

            listToGet = new Queue<string> ( pageLoadOrder );
            queueLen =  listToGet.Count;

            //compare tiles in the Transition scene to the distlist
            //any tile that were not in the distList will be marked as in streaming.
            List<string> listFromTiles = new List<string>();
            foreach ( var tile in tiles.viewList )
            {
                listFromTiles.Add ( tile.engThumb.name);
            }
           
            inStreaming =  new List<string> ( listFromTiles );
            // For example, with tiles A, B and C and pageLoadOrder B, inStreaming becomes A and C.
            // IsPageLocal loads those from Resources.
            inStreaming.RemoveAll(m=> pageLoadOrder.Contains(m) ); 

            inStreaming.ForEach (  s => {  print ( s); } );


            print ( "PreInit;" + inStreaming.Count );
        }


        public void LoadQueue( Action cb )
        {
            tc = new GameBasics.TimeCounter();
            // The pushed value f is ignored; progress is recomputed from the downloader's
            // Remaining count.
            dler.downloadProgress.Subscribe( f => {
                DownloadUpdate() ;
            });

            // On the initialization path, cb is reached only through this subscription, because Q
            // passes a different callback.
            dler.downloadComplete.Subscribe( x => {
                cb();
            });

            print ( "-----" + dler.AssetBundleManager.isInitalized );
            if ( dler.AssetBundleManager.isInitalized ) 
            {
                dler.LoadQueue( cb );
                print ( "LoadQueue"  );
            }
            else
            {
                print ( "GoTo Init"  );
                // After the manifest loads, Q runs 0.1 seconds later through Invoke by name, so
                // renaming Q breaks this path.
                AssetBundleLoadManifestOperation request = dler.AssetBundleManager.Initialize( ()=> 
                { 
                print ( "INIted???" + dler.AssetBundleManager.isInitalized  );
                    Invoke ( "Q", 0.1f );

                } );  
                // The operation runs as a coroutine on MainThreadDispatcher rather than on this
                // component.
                MainThreadDispatcher.StartCoroutine ( request ); 
            }
        }

        void Q () { dler.LoadQueue ( ()=> 
        { 
            // Signals this controller's own downloadComplete, which PostLoadPage does not wait on.
            // Completion for the caller comes through the downloader's subject.
            downloadComplete.OnNext( new Unit() ); 
        } ); }

        void DownloadUpdate() 
        {
            // InverseLerp(queueLen, 0, remaining) clamps to 0–1. For example, queueLen 4 and
            // remaining 1 give 0.75. When queueLen is 0 the two ends are equal and the result is
            // 0.
            float progress = Mathf.InverseLerp( queueLen, 0f , dler.Remaining );
            downloadProgress.OnNext( progress );
        }

        void CheckUpdate(float cnt)
        {
            float progress = Mathf.InverseLerp( queueLen, 0f , cnt);
            print ( "Progress: " + progress );
            downloadProgress.OnNext( progress );
        }


    #region Check Validity
        /// <summary>
        /// Checks each page in pageLoadOrder, one per fixed-update step, and stops at the first
        /// page that is not cached. It reports false in that case and true when every page is
        /// cached or the list is empty.
        /// </summary>
        public IEnumerator ValidateDownloads( Action<bool> cb )
        {
            Queue<string> q = new Queue<string> ( pageLoadOrder );
            bool valid = true;

            while ( q.Count > 0 )
            {
                var s = q.Dequeue();
                // Progress is reported after dequeuing, so with 3 pages the first report uses 2
                // and gives 1/3.
                CheckUpdate ( q.Count );

                if ( !IsStillCached( s ) )
                {
                    valid = false;
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
            cb ( valid );
        }
    #endregion


    #region Get Pages


        /// <summary>
        /// Returns true only for pages in inStreaming, and then starts an asynchronous Resources
        /// load. The prefab reaches the caller later through call. The name must match exactly
        /// here, unlike in GetPage.
        /// </summary>
        public bool IsPageLocal( string pageName, Action<GameObject> call )
        {
            print ( "[PageReqest] " + inStreaming.Contains( pageName ) );
            if ( inStreaming.Contains( pageName ) )
            {
                StartCoroutine( LoadLocalPage( pageName, call ) );
                return true;
            }
            return false;
        }

        IEnumerator LoadLocalPage( string pageName, Action<GameObject> call )
        {
            // The path is a plain concatenation, so prefabFolderName must carry its own trailing
            // separator.
            var req = Resources.LoadAsync( prefabFolderName + pageName );
            yield return req;
            call ( (GameObject)req.asset );
        }

        public IEnumerator GetPage( string pageName, Action notReady, Action<GameObject> call  )
        {
            pageName = pageName.ToLower();


            // A page not in the configured package list gets the "Title" prefab from Resources
            // instead of an error.
            if ( !lowerCase.Contains( pageName ) )
            {
                Debug.Log ( "[PageRequest] an unkown page: " + pageName );
                
                string page = "Title";
                Debug.Log ( "[PageRequest] Redirect: " + page );
                ResourceRequest req = Resources.LoadAsync( prefabFolderName + page );
                yield return req;

                
                call ( (GameObject)req.asset );
                yield break;
            }


            print ("Pre Req " +  AssetBundleManager.CheckIfBundleCached( "page/" + pageName ) );
            // Load asset.
            AssetBundleLoadAssetOperation request = null;
            // Both the bundle name "page/<name>" and the asset inside it use the lowercased page
            // name.
            request = dler.AssetBundleManager.LoadAssetAsync( "page/" + pageName, pageName, typeof(GameObject), ()=> { }, ()=> { } );
            
            // A null operation means the bundle can't be loaded yet. The caller's notReady runs,
            // and call is never invoked.
            if ( request == null ) 
            {
                notReady(); 
                yield break;
            }
            yield return StartCoroutine( request  );  

            print ("Post Request" +  request.IsDone() );

            GameObject geo = request.GetAsset<GameObject>();
            call ( geo );
        }

    #endregion
        #region EnouphSpace
        

        public bool IsStillCached( string pageName )
        {
            return AssetBundleManager.CheckIfBundleCached( "page/" + pageName );
        }

        /// <summary>
        /// Strictly greater: free space equal to spaceNeeded counts as not enough.
        /// </summary>
        public bool EnoughSpace()
        {
            print ( "[Cache] " + Caching.spaceFree + " F:" + 
            (
                Caching.spaceFree > settings.spaceNeeded
            ) );

            return Caching.spaceFree > settings.spaceNeeded;
        }

        /// <summary>
        /// Makes a synchronous request to connectionCheckUrl, blocking the calling thread until a
        /// response or exception arrives. Any exception yields false.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            WebClient client = null;
            Stream stream = null;
            try
            {
                client = new WebClient();
                stream = client.OpenRead(PackageSettings.Instance.connectionCheckUrl);
                // Reachable means the response carried at least one header.
                return client.ResponseHeaders != null &&  client.ResponseHeaders.Count > 0;
            }
            catch
            {
                return false;
            }
            finally
            {
                if(client != null)   client.Dispose();
                if(stream != null)   stream.Dispose();
            }
        }

        #endregion 

        public static AssetController instance;

        public void UnloadPage(string page)
        {
            dler.AssetBundleManager.UnloadAssetBundle ( "page/" + page );
        }
    }
}
