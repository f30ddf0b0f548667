/*
 * Runs the download screen. OnEnable binds the progress slider to AssetController, disables
 * navigation and validates the cached pages. If all pages are cached it goes straight to Finish.
 * Otherwise it downloads when there is enough space, and if space is short it re-enables
 * navigation. Finish records "isDLed" in PlayerPrefs and moves on through gotoP. Update tests
 * connectivity every 3 seconds to toggle the wifi notice, and logs until the bundle manifest is
 * initialized.
 */
using System;
using AssetBundles;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace assetControl
{
    public class PostLoadPage: MonoBehaviour
    {
        /// <summary>
        /// Shared with PackageDownloader, whose download error callback sends true on it.
        /// </summary>
        public static Subject<bool> navButtonState = new Subject<bool>();


        public GameObject validate;
        public GameObject donwload;
        public GameObject clear;
        /// <summary>
        /// Text shows the panel whose key matches. Any other string, such as "Fin", hides all
        /// three.
        /// </summary>
        static string sValid = "validate";
        static string sdownload = "dl";
        static string sClear = "clear";

        public GameObject wifiText;
        public Slider progress;
        public GoToPage gotoP;

        IDisposable evt;

        private void Start ()
        {

        }

        float timesinceUpdate;
        float timeToCheck = 3f;
        float timeToInit = 10f;
        float timeInit;
        bool dlStart;
        bool wasDisabled;
        bool wasLastCycle;
        void Update ()
        {
            timesinceUpdate += Time.deltaTime;

            // Progress events reset timesinceUpdate, so while progress arrives more often than
            // every 3 seconds the blocking connectivity check is skipped.
            if ( timesinceUpdate > timeToCheck )
            {
                timesinceUpdate = 0;
                wasDisabled = !AssetController.CheckForInternetConnection(); 
                wifiText.SetActive ( wasDisabled );
            }

            if ( dlStart )
                return;

            timeInit += Time.deltaTime;
            // Every 10 seconds, logs while the manifest is still uninitialized and the connection
            // looked up.
            if ( timeInit > timeToInit )
            {
                if ( !AssetBundleManager.isInitalized )
                {
                    if ( !wasDisabled)
                    print ( "IRe" + timeInit);
                }
                timeInit = 0;
                wasLastCycle = wasDisabled;
            }
            // dlStart is set once the manifest is initialized, even if Download never ran, which
            // stops the code below the early return.
            if ( AssetBundleManager.isInitalized)
            {
                print ( "DL Begin" );
                dlStart = true;
            }
        }

        private void OnEnable ()
        {
            // BehaviorSubject sends its current value on subscribe, so the slider is updated
            // immediately. OnDisable disposes this subscription, and each enable subscribes again.
            evt = AssetController.instance.downloadProgress.Subscribe( f =>
            {
                progress.value = f;
                timesinceUpdate = 0;
            } ).AddTo( gameObject );
            // Navigation buttons stay disabled until Finish, a lack of space or a failed download turns
            // them back on.
            navButtonState.OnNext( false );

            Text ( sValid );
            Validate();
            // HidePopups is reached by name through Invoke half a second after enable.
            Invoke ("HidePopups", 0.5f);
        }


        private void OnDisable ()
        {
            if ( evt == null )
                return;
            evt.Dispose();
        }

        void Text ( string s )
        {
            // With validate unassigned, the other two panels are left unchanged as well.
            if ( validate == null )
                return;

            validate.SetActive ( s == sValid );
            donwload.SetActive( s == sdownload );
            clear.SetActive( s == sClear );
            print ( s );
        }

        void Validate()
        {
            Text ( sValid );
            Action<bool> a = b => 
            {
                // Already cached pages go straight to Finish; otherwise download only if there is
                // enough space, and if there is not, the navigation buttons are turned back on.
                if ( b ) {	Finish(); }
                else		
                    if ( AssetController.instance.EnoughSpace() )
                        Invoke ( "Download", 0.1f );
                    else
                        navButtonState.OnNext( true );

            };
            // Runs as this component's coroutine, so deactivating the GameObject stops validation
            // before the callback.
            StartCoroutine ( AssetController.instance.ValidateDownloads( a   )  );
        }

        void Download()
        {
            Text ( sdownload );

            Action a = () => 
            {
                Finish();
            };
            

            AssetController.instance.LoadQueue ( a );


            // Another blocking connectivity check, made right after the download starts.
            wifiText.SetActive ( !AssetController.CheckForInternetConnection() );
            dlStart = true;
        }

        void Finish()
        {
            Text ( "Fin" );
            navButtonState.OnNext( true );
            // Marks the download as done in PlayerPrefs; nothing here calls Save.
            PlayerPrefs.SetInt ( "isDLed", 1 );
            gotoP.Transfer();
        }

        void HidePopups ()
        {
            PopUpManager.HidePopups();
        }
    }
}
