/*
 * Loads and swaps pages, and binds the views around them. ViewingPageChanged runs the page-load
 * command, and OnPageLoadExecuted either plays the turn animation or schedules Destroy. Destroy,
 * Cleanup and Load then follow one another through Invoke: they tear down the shown prefab, unload
 * the previous page and instantiate the new one, either at once or when holdUploading clears.
 * RaiseEvents and FinishedFadingOut then announce the page, arm the auto-play timer and allow page
 * turns again. SceneSelectScreen builds the page lists that decide which pages are locked, saved
 * as last seen, or skipped by auto-play.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using assetControl;
using boots;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using uFrame;
using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
using uFrame.Attributes;
using uFrame.Serialization;
using uFrame.MVVM;
using uFrame.Kernel.Serialization;
using DateTime = System.DateTime;
namespace boots {
    public class PageLoader : PageLoaderBase {
        private System.Action init;
        /// <summary>
        /// Holds a deferred page instantiation that runs when holdUploading turns false. It starts
        /// as a no-op and resets itself to a no-op after running, so a parked page is shown at most
        /// once.
        /// </summary>
        private System.Action unHoldPage;
        /// <summary>
        /// Holds the page shown before the current pageToLoad; Cleanup unloads it, lower-cased,
        /// from AssetController after the old prefab is destroyed.
        /// </summary>
        private string previousPage;
        /// <summary>
        /// Names the page whose prefab is instantiated; it is set back to the sentinel "xxNotPage"
        /// whenever nothing is loaded, so ViewingPageChanged does not skip a new request.
        /// </summary>
        private string loadedPage;
        private string _pageToLoad;
        /// <summary>
        /// While this is true and the full version is owned, Load shows the loading-info page
        /// instead of the requested page. The download flag, the dev setting or that first
        /// full-version load clears it.
        /// </summary>
        private bool firstLoad = true;
        private UnityEngine.GameObject shownPrefab;
        /// <summary>
        /// Destroy publishes this just before the shown prefab is removed.
        /// </summary>
        public static UniRx.Subject<UniRx.Unit> destroyWithScene = new UniRx.Subject<UniRx.Unit>();
        /// <summary>
        /// Published when a forward page turn starts, before the turn animation renders.
        /// </summary>
        public static UniRx.Subject<UniRx.Unit> prePhoto = new UniRx.Subject<UniRx.Unit>();
        /// <summary>
        /// Tile clicks publish this; Bind hides the shown prefab if page turning is blocked at that
        /// moment.
        /// </summary>
        public static UniRx.Subject<UniRx.Unit> disablePage = new UniRx.Subject<UniRx.Unit>();
        /// <summary>
        /// While this is true, a finished page download is parked in unHoldPage instead of being
        /// instantiated, and Bind runs it when the value turns false.
        /// </summary>
        public static LensedValue<bool> holdUploading = new LensedValue<bool>(false);
        public RotatePage pageTurnAnim;
        public System.Collections.Generic.List<UnityEngine.GameObject> buttonBar;
        /// <summary>
        /// Seconds left before auto-play turns the page. Positive infinity disarms it, because
        /// subtracting deltaTime from infinity leaves it infinite.
        /// </summary>
        private float autoPageTurnTimer;
        public PageLoader() : 
                base() {
            this.unHoldPage = new System.Action(() => {
                    });
            this.previousPage = string.Empty;
            this.loadedPage = "xxNotPage";
        }
        private string pageToLoad {
            get {
                // An empty backing field falls back to the last page saved in PlayerPrefs, or to
                // "Title" when none was saved, so the first load after launch resumes there.
                if (string.IsNullOrEmpty(this._pageToLoad)) {
                    this._pageToLoad = UnityEngine.PlayerPrefs.GetString("SceneSelect-LastSeen", "Title");
                }
                return this._pageToLoad;
            }
            set {
                // Null or empty assignments are ignored; otherwise the old value becomes
                // previousPage. For example, going from "Page2" to "Page3" makes Cleanup unload
                // "page2".
                if (!string.IsNullOrEmpty(value)) {
                    this.previousPage = this._pageToLoad;
                    this._pageToLoad = value;
                }
            }
        }
        public override void PageLoadStateChanged(Invert.StateMachine.State arg1) {
            // Entering CancelLoad drops every pending Invoke in the load chain and reports the
            // load as complete right away.
            if ((arg1 is CancelLoad)) {
                this.CancelInvoke();
                this.ExecutePageLoadComplete();
            }
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
            uFrame.Kernel.uFrameKernel.Instance.OnEvent<uFrame.Kernel.GameReadyEvent>().Subscribe((g) => {
                        // When the kernel is ready, the remembered page (or "Title") is handed to
                        // ViewingPage.
                        this.SceneSelectScreen.ViewingPage = this.pageToLoad;
                    }).DisposeWith(this.gameObject);
            this.SceneSelectScreen.ViewingPageProperty.Subscribe((s) => {
                        // Locked paid pages are never written to the last-seen key, so a relaunch
                        // resumes on a page the user could view.
                        if ((this.CurrentPageIsPaid() != true)) {
                            UnityEngine.PlayerPrefs.SetString("SceneSelect-LastSeen", s);
                            UnityEngine.PlayerPrefs.Save();
                        }
                    });
            PageEvents.instance.pageTurn.Subscribe((_) => {
                        // Starts the Destroy, Cleanup and Load chain. OnPageLoadExecuted relies on
                        // this for forward turns, because it schedules Destroy itself only on the
                        // other branch.
                        this.Invoke("Destroy", 0);
                    }).DisposeWith(this.gameObject);
            GoToPage.gotoPage.Subscribe((s) => {
                        this.ExecuteGoToPage(s);
                    }).DisposeWith(this.gameObject);
            PageEvents.instance.transToTitle.Subscribe((_) => {
                        this.ExecuteGoToPage("Title");
                    }).DisposeWith(this.gameObject);
            LanguageEvents.instance.narrationLength.Subscribe((float val) => {
                        this.SetTimerForAutoPlay(val);
                    }).DisposeWith(this.gameObject);
            assetControl.PostLoadPage.navButtonState.Subscribe((b) => {
                        foreach (UnityEngine.GameObject button in this.buttonBar) {
                            button.SetActive(b);
                        }
                    }).DisposeWith(this.gameObject);
            disablePage.Subscribe((_) => {
                        // Tile clicks hide the current page only while CanTurnPages is false,
                        // which here means between OnPageLoadExecuted and FinishedFadingOut.
                        if ((this.SceneSelectScreen.CanTurnPages != true)) {
                            this.shownPrefab.SetActive(false);
                        }
                    }).DisposeWith(this.gameObject);
            holdUploading.lenseChanged.Subscribe((b) => {
                        // Releasing the hold runs the instantiation parked by Load's onLoad, or
                        // the no-op when nothing is parked.
                        if ((b != true)) {
                            this.unHoldPage();
                        }
                    }).DisposeWith(this.gameObject);
        }
        public override void OnPageLoadExecuted(OnPageLoadCommand command) {
            // Disarms auto-play until RaiseEvents or a narration length arms it again.
            this.autoPageTurnTimer = float.PositiveInfinity;
            this.pageToLoad = command.page;
            // Page turns stay blocked until FinishedFadingOut, 1.2 s after the new prefab appears.
            this.SceneSelectScreen.CanTurnPages = false;
            PreClickEvent.buttonHit.OnNext(new Unit());
            // A forward turn renders and plays the turn animation and leaves Destroy to the
            // pageTurn handler; any other change hides the menu and destroys the old page after 1
            // s.
            if ((this.SceneSelectScreen.ForwardSelected == true)) {
                prePhoto.OnNext(new Unit());
                this.pageTurnAnim.gameObject.SetActive(true);
                this.pageTurnAnim.Render();
                this.pageTurnAnim.Play(true);
            }
            else {
                this.Invoke("Destroy", 1);
                MenuEvents.instance.hideMenu.OnNext(new Unit());
            }
            PageEvents.instance.uploadingShow.OnNext(new Unit());
        }
        private void Destroy() {
            PageLoader.destroyWithScene.OnNext(new Unit());
            this.pageTurnAnim.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(this.shownPrefab);
            // Object.Destroy takes effect at the end of the frame, so Cleanup's unloading runs
            // later through Invoke rather than inline.
            this.Invoke("Cleanup", 0);
            // Resetting to the sentinel lets a later ViewingPageChanged for the same page load it
            // again.
            this.loadedPage = "xxNotPage";
        }
        private void Cleanup() {
            // previousPage stays empty until the setter has replaced a non-empty page; when set,
            // it is lower-cased before unloading.
            if ((this.previousPage != string.Empty)) {
                assetControl.AssetController.instance.UnloadPage(this.previousPage.ToLower());
            }
            // Frees memory from the destroyed prefab and the unloaded page before the next page is
            // loaded.
            System.GC.Collect();
            UnityEngine.Resources.UnloadUnusedAssets();
            this.Invoke("Load", 0);
        }
        private void Load() {
            // Clears any invokes still queued from an earlier load, so only this load's
            // RaiseEvents and FinishedFadingOut fire.
            this.CancelInvoke();
            assetControl.AssetController controller = AssetController.instance;
            controller.prefabFolderName = this.SceneSelectScreen.PrefabFolderName;
            // Instantiates the LoadingInfoPage prefab from the Resources prefab folder in place of
            // the requested page, and leaves loadedPage as the sentinel.
            System.Action init = () => {
                UnityEngine.MonoBehaviour.print("DL Load!!!");
                UnityEngine.GameObject o = UnityEngine.Resources.Load((this.SceneSelectScreen.PrefabFolderName + "LoadingInfoPage")) as UnityEngine.GameObject;
                this.shownPrefab = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(o, o.transform.position, UnityEngine.Quaternion.identity)));
                UnityEngine.MonoBehaviour.print("post init");
                // Every instantiation path in Load uses the same two delays: RaiseEvents 0.1 s
                // after the prefab appears, and page turns reopen at 1.2 s.
                this.Invoke("RaiseEvents", 0.1f);
                this.Invoke("FinishedFadingOut", 1.2f);
            };
            System.Action<UnityEngine.GameObject> onLoad = (obj) => {
                UnityEngine.MonoBehaviour.print(("post load- " + obj));
                // A null prefab counts as a failed download: nothing is instantiated and no
                // completion events are scheduled.
                if ((obj == null)) {
                    UnityEngine.MonoBehaviour.print(("Download Error!!! " + this.pageToLoad));
                    return;
                }
                // While uploads are held, the instantiation is stored in unHoldPage instead of
                // running now.
                if ((holdUploading.GetValue() == true)) {
                    this.unHoldPage = () => {
                        this.shownPrefab = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(obj, obj.transform.position, UnityEngine.Quaternion.identity)));
                        UnityEngine.MonoBehaviour.print("post init");
                        this.loadedPage = this.pageToLoad;
                        this.unHoldPage = () => {
                        };
                        this.Invoke("RaiseEvents", 0.1f);
                        this.Invoke("FinishedFadingOut", 1.2f);
                    };
                }
                else {
                    this.shownPrefab = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(obj, obj.transform.position, UnityEngine.Quaternion.identity)));
                    UnityEngine.MonoBehaviour.print("post init");
                    this.loadedPage = this.pageToLoad;
                    this.Invoke("RaiseEvents", 0.1f);
                    this.Invoke("FinishedFadingOut", 1.2f);
                }
            };
            // The download flag or the dev setting clears firstLoad for the rest of the session.
            if ((UnityEngine.PlayerPrefs.GetInt("isDLed") == 1)) {
                this.firstLoad = false;
            }
            if (ProjectSettings.Instance.disableDlForDev) {
                this.firstLoad = false;
            }
            // On a first load with the full version owned, the loading-info page is shown once.
            // Without the full version the flag stays set and is checked again on the next load.
            if (((this.firstLoad == true) 
                        && InAppPurchaseHandler.instance.HaveFullVersion)) {
                this.firstLoad = false;
                init();
            }
            else {
                // onLoad is handed to IsPageLocal, and only when that returns false is GetPage
                // started as a coroutine with both init and onLoad.
                if ((controller.IsPageLocal(this.pageToLoad, onLoad) != true)) {
                    this.StartCoroutine(controller.GetPage(this.pageToLoad, init, onLoad));
                }
            }
        }
        private void RaiseEvents() {
            PageEvents.instance.hideUploading.OnNext(new Unit());
            // A locked paid page raises only viewingPaidPage, so page-start events and the
            // auto-play timer are skipped for it.
            if ((this.CurrentPageIsPaid() == true)) {
                PageEvents.instance.viewingPaidPage.OnNext(new Unit());
            }
            else {
                // PopUpManager.firstLoad suppresses page-start events for the first page shown and
                // is cleared right after.
                if (PopUpManager.instance.firstLoad != true) {
                    Events.instance.Raise(new PageStartEvent());
                    PageEvents.instance.pageStart.OnNext(new Unit());
                    UnityEngine.MonoBehaviour.print("PageStart");
                }
                PopUpManager.instance.firstLoad = (false);
                // A timer above 60 s means no narration length has armed it since
                // OnPageLoadExecuted set it to infinity, so a 12 s default is used. A 10 s
                // narration would already have set 14.5 s, which is kept.
                if ((this.autoPageTurnTimer > 60)) {
                    this.autoPageTurnTimer = (12);
                    UnityEngine.MonoBehaviour.print("Set auto play timer");
                }
            }
            // Completes the load for both paid and free pages.
            this.ExecutePageLoadComplete();
        }
        private bool CurrentPageIsPaid() {
            bool b = true;
            // True only when the viewing page is in PaidPageList and the full version is not
            // owned.
            return (this.SceneSelectScreen.PaidPageList.Contains(this.SceneSelectScreen.ViewingPage) 
                        && (InAppPurchaseHandler.instance.HaveFullVersion != b));
        }
        private bool CurrentPageIsGame() {
            return this.SceneSelectScreen.GamesPageList.Contains(this.SceneSelectScreen.ViewingPage);
        }
        public override void Update() {
            base.Update();
            if ((this.SceneSelectScreen == null)) {
                return;
            }
            // Auto-play waits until SceneSelectScreen has built its page lists.
            if ((this.SceneSelectScreen.Initialized != true)) {
                return;
            }
            this.autoPageTurnTimer = (this.autoPageTurnTimer - UnityEngine.Time.deltaTime);
            // Auto-play turns forward once per arming, because the timer goes back to infinity
            // first. Games and biz pages are never turned automatically.
            if ((((this.SceneSelectScreen.AutoPlayOn == true) 
                        && (this.SceneSelectScreen.UIRoot.MenuOpen != true)) 
                        && (this.autoPageTurnTimer < 0))) {
                this.autoPageTurnTimer = (float.PositiveInfinity);
                SceneSelectScreenViewModel tempSceneSelectScreen = this.SceneSelectScreen;
                if (((tempSceneSelectScreen.GamesPageList.Contains(tempSceneSelectScreen.ViewingPage) != true) 
                            && (tempSceneSelectScreen.BizPageList.Contains(tempSceneSelectScreen.ViewingPage) != true))) {
                    this.ExecuteForward();
                }
            }
        }
        private void FinishedFadingOut() {
            this.SceneSelectScreen.CanTurnPages = true;
        }
        private void SetTimerForAutoPlay(float value) {
            // Adds 4.5 s to the narration length; for example, 8 s of narration turns the page
            // 12.5 s later.
            this.autoPageTurnTimer = (value + 4.5f);
        }
        public void GotoPageDownload() {
            // Routes through GoToPage.gotoPage, which Bind forwards to ExecuteGoToPage.
            GoToPage.gotoPage.OnNext("LoadingInfoPage");
        }
        public override void ViewingPageChanged(string arg1) {
            // Ignores the page that is already instantiated; otherwise it cancels pending invokes
            // of any load in progress and starts a new page-load command.
            if ((arg1 == this.loadedPage)) {
                return;
            }
            this.CancelInvoke();
            OnPageLoadCommand tempOnPageLoad = new OnPageLoadCommand();
            tempOnPageLoad.page = arg1;
            this.ExecuteOnPageLoad(tempOnPageLoad);
        }
    }
}
namespace boots {

    public class PurchaseScreenView : PurchaseScreenViewBase {
        public PurchaseScreenView() : 
                base() {
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
        }
    }
}
namespace boots {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using assetControl;
    using boots;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Assertions;
    using uFrame;
    using uFrame.Kernel;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Services;
    using uFrame.Attributes;
    using uFrame.Serialization;
    using uFrame.MVVM;
    using uFrame.Kernel.Serialization;
    
    
    public class SceneSelectScreen : SceneSelectScreenBase {
        public TransitonTiles tileList;
        public SceneSelectScreen() : 
                base() {
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
        }
        public override void InitTransListExecuted(InitTransListCommand command) {
            // The lists are built once; after Initialized is set, later commands return early.
            if ((this.SceneSelectScreen.Initialized == true)) {
                return;
            }
            foreach (TransitionTilesView v in this.tileList.viewList) {
                TransitionTilesViewModel tile = uFrame.MVVM.ViewExtensions.GetViewModel(v) as TransitionTilesViewModel;
                string pageName = string.Empty;
                pageName = tile.TransitionName;
                // A NonVisiblePage other than empty or "NULL" replaces the tile's TransitionName
                // as the page name.
                if (((tile.NonVisiblePage != string.Empty) 
                            && (tile.NonVisiblePage != "NULL"))) {
                    pageName = tile.NonVisiblePage;
                }
                // Only real names enter FullTransitionList; the flag lists below take pageName as
                // it is.
                if (((pageName != string.Empty) 
                            && ((pageName != "NULL") 
                            && (pageName != null)))) {
                    this.SceneSelectScreen.FullTransitionList.Add(pageName);
                }
                if ((tile.IsForPurchase == true)) {
                    this.SceneSelectScreen.PaidPageList.Add(pageName);
                }
                if ((tile.IsGame == true)) {
                    this.SceneSelectScreen.GamesPageList.Add(pageName);
                }
                if ((tile.IsBiz == true)) {
                    this.SceneSelectScreen.BizPageList.Add(pageName);
                }
                if ((tile.IgnoreOnPageTurn == true)) {
                    this.SceneSelectScreen.IgnorePageList.Add(pageName);
                }
            }
            // Initialized is set only when at least one page was collected, so an empty tile list
            // lets the command run again.
            if ((this.SceneSelectScreen.FullTransitionList.Count > 0)) {
                this.SceneSelectScreen.Initialized = (true);
            }
        }
    }
}
namespace boots {

    public class ShowDuringMenu : ShowDuringMenuBase {
        public ShowDuringMenu() : 
                base() {
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
        }
    }
}
namespace boots {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using assetControl;
    using boots;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Assertions;
    using uFrame;
    using uFrame.Kernel;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Services;
    using uFrame.Attributes;
    using uFrame.Serialization;
    using uFrame.MVVM;
    using uFrame.Kernel.Serialization;
    
    
    public class SoundScreenView : SoundScreenViewBase {
        private bool musicInited;
        private bool sfxInited;
        private bool narrationInited;
        public SoundScreenView() : 
                base() {
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
            SoundEvents sound = SoundEvents.instance;
            // The subscriptions in dis are disposed right after creation, so only values emitted
            // during Subscribe reach the view model, giving a one-time pull of the current
            // volumes.
            CompositeDisposable dis = new CompositeDisposable();
            sound.volSfx.Subscribe((v) => {
                        this.SoundScreen.VolumeSFX = v;
                    }).AddTo(dis);
            sound.volNarration.Subscribe((v) => {
                        this.SoundScreen.VolumeNarration = v;
                    }).AddTo(dis);
            sound.volMusic.Subscribe((v) => {
                        this.SoundScreen.VolumeMusic = v;
                    }).AddTo(dis);
            dis.Dispose();
            // From here on, view-model volume changes are pushed back to SoundEvents. The pull
            // above runs first, so the view model already holds the sound system's values.
            this.SoundScreen.VolumeSFXProperty.Subscribe((v) => {
                        sound.volSfx.OnNext(v);
                    });
            this.SoundScreen.VolumeMusicProperty.Subscribe((v) => {
                        sound.volMusic.OnNext(v);
                    });
            this.SoundScreen.VolumeNarrationProperty.Subscribe((v) => {
                        sound.volNarration.OnNext(v);
                    });
        }
    }
}
namespace boots {
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using boots;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Assertions;
    using uFrame;
    using uFrame.Kernel;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Services;
    using uFrame.Attributes;
    using uFrame.Serialization;
    using uFrame.MVVM;
    using uFrame.Kernel.Serialization;
    using UnityEngine.UI;
    using UnityEngine.Events;
    
    
    public class TransitionTilesView : TransitionTilesViewBase {
        /// <summary>
        /// Child overlay built by IsForPurchaseChanged; its Image shows either the gray lock filter
        /// or the plain frame.
        /// </summary>
        private GameObject graypanel;
        /// <summary>
        /// Shared by all tiles and loaded from Resources the first time it is needed.
        /// </summary>
        public static Sprite graySprite;
        public static Sprite frameSprite;
        private Image myImg;
        private Button btn;
        public Sprite russianThumb;
        [HideInInspector()]
        public Sprite engThumb;
        public TransitionTilesView() : 
                base() {
        }
        public override void IsForPurchaseChanged(bool value) {
            if ((TransitionTilesView.graySprite == null)) {
                TransitionTilesView.graySprite = Resources.Load<Sprite>("PageIconFilter/filter");
            }
            if ((TransitionTilesView.frameSprite == null)) {
                TransitionTilesView.frameSprite = Resources.Load<Sprite>("PageIconFilter/frame");
            }
            // The overlay stretches over the tile: anchors span 0 to 1 and offsets run from (0,0)
            // to (1,1), so it reaches one unit past the top-right corner.
            this.graypanel = new UnityEngine.GameObject("grayPanel");
            RectTransform rectTransform = GameObjectExtensions.EnsureComponentB<RectTransform>(this.graypanel);
            rectTransform.SetParent(this.gameObject.GetComponent<Transform>());
            rectTransform.anchoredPosition = (new UnityEngine.Vector2(0, 0));
            rectTransform.offsetMax = (new UnityEngine.Vector2(1, 1));
            rectTransform.offsetMin = (new UnityEngine.Vector2(0, 0));
            rectTransform.localScale = (new UnityEngine.Vector3(1, 1, 1));
            rectTransform.pivot = (new UnityEngine.Vector2(0.5f, 0.5f));
            rectTransform.anchorMax = (new UnityEngine.Vector2(1, 1));
            rectTransform.anchorMin = (new UnityEngine.Vector2(0, 0));
            Image filter = graypanel.AddComponent<Image>();
            // The gray filter marks a purchasable tile only while the full version is not owned;
            // every other tile gets the frame.
            if (((value == true) 
                        && (InAppPurchaseHandler.instance.HaveFullVersion != true))) {
                filter.sprite = TransitionTilesView.graySprite;
            }
            else {
                filter.sprite = TransitionTilesView.frameSprite;
            }
        }
        private void OnEnable() {
            // btn is cached in Awake, which Unity runs before OnEnable.
            this.btn.onClick.AddListener(new UnityAction(this.OnButtonClick));
            Events.instance.AddListener<FullVersionPurchasedEvent>(this.OnFullVersionPurchased);
        }
        private void OnDisable() {
            this.btn.onClick.RemoveListener(new UnityAction(this.OnButtonClick));
            Events.instance.RemoveListener<FullVersionPurchasedEvent>(this.OnFullVersionPurchased);
        }
        private void OnButtonClick() {
            // The transition runs before disablePage, so PageLoader decides whether to hide the
            // current page with the state this transition left.
            this.ExecuteDoTransition();
            PageLoader.disablePage.OnNext(new Unit());
        }
        private void OnFullVersionPurchased(FullVersionPurchasedEvent e) {
            // Swaps the overlay to the frame sprite once the full version is bought.
            Image lockMark = graypanel.GetComponent<Image>();
            lockMark.sprite = TransitionTilesView.frameSprite;
        }
        private void Awake() {
            this.myImg = this.GetComponent<Image>();
            this.btn = this.GetComponent<Button>();
            // The sprite set on the Image is kept as the English thumbnail, so switching back from
            // Russian restores it.
            this.engThumb = this.myImg.sprite;
            LanguageEvents.instance.usingLang.Subscribe((lan) => {
                        // Tiles without a Russian thumbnail ignore language changes.
                        if ((this.russianThumb == null)) {
                            return;
                        }
                        if ((lan == Lang.English)) {
                            this.myImg.sprite = this.engThumb;
                        }
                        if ((lan == Lang.Russian)) {
                            this.myImg.sprite = this.russianThumb;
                        }
                    });
            UnityEngine.UI.Shadow drop = GameObjectExtensions.EnsureComponentB<UnityEngine.UI.Shadow>(this.gameObject);
            // Black drop shadow at 74/255 alpha, offset 3.62 right and 3.62 down.
            UnityEngine.Color32 dropCol = new UnityEngine.Color32(0, 0, 0, ((byte)(74)));
            drop.effectColor= (UnityEngine.Color)(dropCol);
            drop.effectDistance = (new UnityEngine.Vector2(((float)(3.62f)), ((float)(-3.62f))));
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
            // Without an Image, the tile logs an error and leaves its view model unchanged.
            if ((this.myImg == null)) {
                UnityEngine.Debug.LogError(("Image not set: " 
                                + this.gameObject.name));
                return;
            }
            this.TransitionTiles.TransitionName = this.engThumb.name;
            // An empty or "NULL" NonVisiblePage is skipped, so the thumbnail name stays the TransitionName.
            if (((this.TransitionTiles.NonVisiblePage != string.Empty) 
                        && (this.TransitionTiles.NonVisiblePage != "NULL"))) {
                this.TransitionTiles.TransitionName = this.TransitionTiles.NonVisiblePage;
            }
            // IsEnabled mirrors whether the tile object itself is active at bind time.
            this.TransitionTiles.IsEnabled = this.gameObject.activeSelf;
        }
    }
}
namespace boots {

    public class UIRootView : UIRootViewBase {
        public UIRootView() : 
                base() {
        }
        protected override void InitializeViewModel(uFrame.MVVM.ViewModel model) {
            base.InitializeViewModel(model);
        }
        public override void Bind() {
            base.Bind();
        }
    }
}
namespace boots {

    public class InGameBase : uFrame.Kernel.Scene {
        public virtual InGameSettings Settings {
            get {
                // Returns null when the stored settings object is not an InGameSettings.
                return this._SettingsObject as InGameSettings;
            }
            set {
                this._SettingsObject = value;
            }
        }
        public override string DefaultKernelScene {
            get {
                // Both scene types name the same kernel scene.
                return "MenuRepoKernelScene";
            }
        }
    }
    
    public class StartLoadBase : uFrame.Kernel.Scene {
        public virtual StartLoadSettings Settings {
            get {
                // Returns null when the stored settings object is not a StartLoadSettings.
                return this._SettingsObject as StartLoadSettings;
            }
            set {
                this._SettingsObject = value;
            }
        }
        public override string DefaultKernelScene {
            get {
                return "MenuRepoKernelScene";
            }
        }
    }
}
namespace boots {

    public class InGame : InGameBase {
    }
}
namespace boots {

    public class StartLoad : StartLoadBase {
    }
}
namespace boots {

    public class InGameSettingsBase : uFrame.Kernel.SceneSettings<InGame> {
    }
    
    public class StartLoadSettingsBase : uFrame.Kernel.SceneSettings<StartLoad> {
    }
}
namespace boots {

    public class InGameSettings : InGameSettingsBase {
    }
}
namespace boots {

    public class StartLoadSettings : StartLoadSettingsBase {
    }
}
namespace boots {

    public class MenuServiceBase : uFrame.Kernel.SystemServiceMonoBehavior {
        public override void Setup() {
            base.Setup();
        }
    }
    
    public class ServiceGraphBase : uFrame.Kernel.SystemServiceMonoBehavior {
        public override void Setup() {
            base.Setup();
        }
    }
}
namespace boots {

    public class MenuService : MenuServiceBase {
    }
}
namespace boots {

    public class ServiceGraph : ServiceGraphBase {
    }
}
