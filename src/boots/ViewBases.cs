/*
 * Supplies the Unity-side base views that connect uFrame view models to behaviour. Each view names
 * its view model type and exposes the model through a typed cast of ViewModelObject. Where it has
 * inspector fields, it copies them into the model in InitializeViewModel, and in Bind it
 * subscribes virtual Changed or Executed hooks that subclasses override. The Execute methods go
 * the other way, pushing commands into the model's signals with Sender set to that model.
 * Inspector toggles named _Bind... default to true and decide which subscriptions Bind makes.
 */
using UnityEngine;
using uFrame.MVVM;
using System;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.IOC;
using uFrame.Injection;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Services;
namespace boots
{
    /// <summary>
    /// Base view for the UI root. It takes the shared view model registered under "UIRoot".
    /// </summary>
    public class UIRootViewBase : ViewBase
    {
#region View Model Properties
        /// <summary>
        /// Hidden inspector values that InitializeViewModel copies into UIRootViewModel, giving the
        /// root its starting MenuOpen and PageStarted.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _MenuOpen = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _PageStarted = default(bool);
#endregion
#region MenuOpen
        /// <summary>
        /// Passed as the only-when-changed flag of the MenuOpen binding. FormerlySerializedAs keeps
        /// values that were saved under the older field name.
        /// </summary>
        [UFGroup("MenuOpen")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_MenuOpenonlyWhenChanged")]
        [HideInInspector]
        protected bool _MenuOpenOnlyWhenChanged = default(bool);

        /// <summary>
        /// When false, Bind skips the MenuOpen binding and this base never calls MenuOpenChanged.
        /// </summary>
        [UFToggleGroup("MenuOpen")]
        [HideInInspector]
        public bool _BindMenuOpen = true;
#endregion
        public UIRootViewBase () :
                base()
        {
        }

        public override string DefaultIdentifier
        {
            get
            {
                return "UIRoot";
            }
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(UIRootViewModel);
            }
        }

        public UIRootViewModel UIRoot
        {
            get
            {
                // A direct cast: it throws InvalidCastException if the bound model is not a
                // UIRootViewModel and returns null if no model is bound yet.
                return (UIRootViewModel)this.ViewModelObject;
            }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            // Runs after base initialization, so the inspector values are the last ones written
            // into the model here.
            base.InitializeViewModel(model);
            var castedViewModel = (UIRootViewModel)model;
            castedViewModel.MenuOpen = this._MenuOpen;
            castedViewModel.PageStarted = this._PageStarted;
        }

        public override void Bind()
        {
            base.Bind();
            if ((this._BindMenuOpen == true))
            {
                // Subscribes MenuOpenChanged to the root's MenuOpen, using the inspector flag to
                // decide whether only changes are delivered.
                ViewBindings.BindProperty(this, this.UIRoot.MenuOpenProperty, this.MenuOpenChanged, this._MenuOpenOnlyWhenChanged);
            }
        }

        public virtual void MenuOpenChanged(bool arg1)
        {
        }

        public virtual void ExecuteHideMenu()
        {
            // Sender is the view's own UIRoot model, so the handler learns which root the command
            // came from.
            UIRoot.HideMenu.OnNext(new HideMenuCommand() { Sender = this.UIRoot });
        }

        public virtual void ExecuteClickShowMenu(string arg)
        {
            // arg is passed unchanged as the command's Argument.
            UIRoot.ClickShowMenu.OnNext(new ClickShowMenuCommand() { Sender = this.UIRoot, Argument = arg });
        }

        public virtual void ExecuteShowMenu(ShowMenuCommand command)
        {
            // Unlike the two methods above, the caller builds the ShowMenuCommand, and this hands
            // it to ExecuteCommand with the root's ShowMenu signal. It is the same command type
            // that MenuScreenViewModelBase.Execute forwards.
            this.ExecuteCommand(this.UIRoot.ShowMenu, command);
        }
    }

    /// <summary>
    /// Base view for the purchase screen, a menu screen.
    /// </summary>
    public class PurchaseScreenViewBase : MenuScreenView
    {
        /// <summary>
        /// Deriving from MenuScreenView gives the purchase screen the CanvasGroup show and hide
        /// handling of ShownChanged.
        /// </summary>
        public PurchaseScreenViewBase () :
                base()
        {
        }

        public override Type ViewModelType
        {
            get
            {
                // Overrides the view model type so that the typed PurchaseScreen accessor below
                // matches the bound model.
                return typeof(PurchaseScreenViewModel);
            }
        }

        public PurchaseScreenViewModel PurchaseScreen
        {
            get
            {
                return (PurchaseScreenViewModel)this.ViewModelObject;
            }
        }
    }

    /// <summary>
    /// Base view for something shown during the menu; MenuOpenChanged follows the MenuOpen of its UIRoot.
    /// </summary>
    public class ShowDuringMenuBase : ViewBase
    {
        public ShowDuringMenuBase () :
                base()
        {
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(ShowDuringMenuViewModel);
            }
        }

        public ShowDuringMenuViewModel ShowDuringMenu
        {
            get
            {
                return (ShowDuringMenuViewModel)this.ViewModelObject;
            }
        }

        public override void Bind()
        {
            base.Bind();
            // UIRoot has to be assigned before this view binds. If it is null, no binding is made
            // and nothing later in this base tries again, so MenuOpenChanged then never fires.
            if (this.ShowDuringMenu.UIRoot != null)
            {
                // Passing false leaves the changes-only option off, unlike PageLoaderBase, which
                // passes true.
                ViewBindings.BindProperty(this, this.ShowDuringMenu.UIRoot.MenuOpenProperty, this.MenuOpenChanged, false);
            }
        }

        public virtual void MenuOpenChanged(bool arg1)
        {
        }
    }

    /// <summary>
    /// Base view that loads pages for the page-select view model. ViewingPage and PageLoadState are bound
    /// only when they change, and OnPageLoadExecuted runs after each OnPageLoad command.
    /// </summary>
    public class PageLoaderBase : ViewBase
    {
        /// <summary>
        /// Each toggle is checked once in Bind. Clearing one in the inspector drops that
        /// subscription and its hook.
        /// </summary>
        [UFToggleGroup("ViewingPage")]
        [HideInInspector]
        public bool _BindViewingPage = true;

        [UFToggleGroup("PageLoadState")]
        [HideInInspector]
        public bool _BindPageLoadState = true;

        [UFToggleGroup("OnPageLoad")]
        [HideInInspector]
        public bool _BindOnPageLoad = true;

        public PageLoaderBase () :
                base()
        {
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(SceneSelectScreenViewModel);
            }
        }

        public SceneSelectScreenViewModel SceneSelectScreen
        {
            get
            {
                return (SceneSelectScreenViewModel)this.ViewModelObject;
            }
        }

        public override void Bind()
        {
            base.Bind();
            if ((this._BindViewingPage == true))
            {
                // Bindings are made in this order: ViewingPage, then PageLoadState, then the
                // OnPageLoad command.
                ViewBindings.BindProperty(this, this.SceneSelectScreen.ViewingPageProperty, this.ViewingPageChanged, true);
            }
            if ((this._BindPageLoadState == true))
            {
                ViewBindings.BindProperty(this, this.SceneSelectScreen.PageLoadStateProperty, this.PageLoadStateChanged, true);
            }
            if ((this._BindOnPageLoad == true))
            {
                ViewBindings.BindCommandExecuted(this, this.SceneSelectScreen.OnPageLoad, this.OnPageLoadExecuted);
            }
        }

        public virtual void ViewingPageChanged(string arg1)
        {
        }

        /// <summary>
        /// Receives the new state from the page-load state machine behind PageLoadStateProperty.
        /// </summary>
        public virtual void PageLoadStateChanged(Invert.StateMachine.State arg1)
        {
        }

        public virtual void OnPageLoadExecuted(OnPageLoadCommand command)
        {
        }

        public virtual void ExecuteForward()
        {
            SceneSelectScreen.Forward.OnNext(new ForwardCommand() { Sender = this.SceneSelectScreen });
        }

        public virtual void ExecutePageLoadComplete()
        {
            SceneSelectScreen.PageLoadComplete.OnNext(new PageLoadCompleteCommand() { Sender = this.SceneSelectScreen });
        }

        public virtual void ExecuteOnPageLoad(OnPageLoadCommand command)
        {
            // The caller's command object is changed in place: its Sender is overwritten with this
            // view's model before it is sent.
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.OnPageLoad.OnNext(command);
        }

        public virtual void ExecuteGoToPage(string arg)
        {
            // arg becomes the command's Argument and is passed on unchanged.
            GoToPageCommand command = new GoToPageCommand() { Sender = this.SceneSelectScreen, Argument = arg };
            SceneSelectScreen.GoToPage.OnNext(command);
        }
    }

    /// <summary>
    /// Base view for a page tile. Unity saves an unset string field as empty, so the strings start empty.
    /// </summary>
    public class TransitionTilesViewBase : ViewBase
    {
#region View Model Properties
        /// <summary>
        /// Eight hidden inspector values, one per model property, each copied into the tile's model
        /// by InitializeViewModel.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public string _TransitionName = string.Empty;

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IsEnabled = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public string _NonVisiblePage = string.Empty;

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IsForPurchase = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IsGame = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IsBiz = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IgnoreOnPageTurn = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _IsInBuild = default(bool);
#endregion
#region IsForPurchase
        /// <summary>
        /// Only IsForPurchase gets a binding. The other tile properties are set once from the
        /// inspector, and no hook in this base follows them.
        /// </summary>
        [UFToggleGroup("IsForPurchase")]
        [HideInInspector]
        public bool _BindIsForPurchase = true;
#endregion
        public TransitionTilesViewBase () :
                base()
        {
        }

        public override Type ViewModelType
        {
            get
            {
                return typeof(TransitionTilesViewModel);
            }
        }

        public TransitionTilesViewModel TransitionTiles
        {
            get
            {
                return (TransitionTilesViewModel)this.ViewModelObject;
            }
        }

        protected override void InitializeViewModel(ViewModel model)
        {
            // After base initialization, each inspector field overwrites the matching model
            // property, so a tile's model starts with what was set in the scene.
            base.InitializeViewModel(model);
            var castedViewModel = (TransitionTilesViewModel)model;
            castedViewModel.TransitionName = this._TransitionName;
            castedViewModel.IsEnabled = this._IsEnabled;
            castedViewModel.NonVisiblePage = this._NonVisiblePage;
            castedViewModel.IsForPurchase = this._IsForPurchase;
            castedViewModel.IsGame = this._IsGame;
            castedViewModel.IsBiz = this._IsBiz;
            castedViewModel.IgnoreOnPageTurn = this._IgnoreOnPageTurn;
            castedViewModel.IsInBuild = this._IsInBuild;
        }

        public override void Bind()
        {
            base.Bind();
            if ((this._BindIsForPurchase == true))
            {
                // The false flag leaves the changes-only option off for this binding.
                ViewBindings.BindProperty(this, this.TransitionTiles.IsForPurchaseProperty, this.IsForPurchaseChanged, false);
            }
        }

        public virtual void IsForPurchaseChanged(bool arg1)
        {
        }

        public virtual void ExecuteDoTransition()
        {
            // DoTransition and LangChange below carry no argument; only Sender is set, to this
            // tile's model.
            TransitionTiles.DoTransition.OnNext(new DoTransitionCommand() { Sender = this.TransitionTiles });
        }

        public virtual void ExecuteLangChange()
        {
            TransitionTiles.LangChange.OnNext(new LangChangeCommand() { Sender = this.TransitionTiles });
        }
    }
}
