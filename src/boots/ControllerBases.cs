using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;

namespace boots
{
    /// <summary>
    /// Base controller for the UI root. The UIRoot view model registered under "UIRoot" is injected.
    /// </summary>
    public class UIRootControllerBase : Controller
    {
        [Inject("UIRoot")]
        public IViewModelManager UIRootViewModelManager { get; set; }

        [Inject("UIRoot")]
        public UIRootViewModel UIRoot { get; set; }

        /// <summary>
        /// Subscribes the command handlers. OnCommand hears only the commands of the models this
        /// controller initialized.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            // ShowMenu is heard from every sender: menu screens raise it too, and it then acts on UIRoot.
            this.OnEvent<ShowMenuCommand>().Subscribe(this.ShowMenuHandler);
            this.OnCommand<HideMenuCommand>().Subscribe(this.HideMenuHandler);
            this.OnCommand<ClickShowMenuCommand>().Subscribe(this.ClickShowMenuHandler);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeUIRoot(((UIRootViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new UIRootViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a UIRoot view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeUIRoot(UIRootViewModel viewModel)
        {
            this.UIRootViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.UIRootViewModelManager.Remove(viewModel);
        }

        public virtual void ShowMenuHandler(ShowMenuCommand command)
        {
            this.ShowMenu(command.Sender as UIRootViewModel ?? this.UIRoot, command);
        }

        public virtual void HideMenuHandler(HideMenuCommand command)
        {
            this.HideMenu(command.Sender as UIRootViewModel);
        }

        public virtual void ClickShowMenuHandler(ClickShowMenuCommand command)
        {
            this.ClickShowMenu(command.Sender as UIRootViewModel, command.Argument);
        }

        public virtual void ShowMenu(UIRootViewModel viewModel, ShowMenuCommand arg)
        {
        }

        public virtual void HideMenu(UIRootViewModel viewModel)
        {
        }

        public virtual void ClickShowMenu(UIRootViewModel viewModel, string arg)
        {
        }
    }

    /// <summary>
    /// Base controller for menu screens. Every screen controller derives from MenuScreenController, so
    /// a screen of any kind also joins the MenuScreen manager, which UIRoot's ScreenManager walks.
    /// </summary>
    public class MenuScreenControllerBase : Controller
    {
        [Inject("MenuScreen")]
        public IViewModelManager MenuScreenViewModelManager { get; set; }

        [Inject("UIRoot")]
        public UIRootViewModel UIRoot { get; set; }

        /// <summary>
        /// Subscribes the command handlers; each hears only the commands of the models this controller
        /// initialized.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            this.OnCommand<DoActionCommand>().Subscribe(this.DoActionHandler);
            this.OnCommand<DoHideMenuCommand>().Subscribe(this.DoHideMenuHandler);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeMenuScreen(((MenuScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new MenuScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a MenuScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeMenuScreen(MenuScreenViewModel viewModel)
        {
            this.MenuScreenViewModelManager.Add(viewModel);
            // A screen belongs to the UIRoot registered under "UIRoot" unless it was given another.
            if (viewModel.UIRoot == null)
            {
                viewModel.UIRoot = this.UIRoot;
            }
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.MenuScreenViewModelManager.Remove(viewModel);
        }

        public virtual void DoActionHandler(DoActionCommand command)
        {
            this.DoAction(command.Sender as MenuScreenViewModel);
        }

        public virtual void DoHideMenuHandler(DoHideMenuCommand command)
        {
            this.DoHideMenu(command.Sender as MenuScreenViewModel);
        }

        /// <summary>
        /// A screen's action opens that screen: its UIRoot is asked to show the menu under the screen's Name.
        /// </summary>
        public virtual void DoAction(MenuScreenViewModel viewModel)
        {
            viewModel.UIRoot.ShowMenu.OnNext(new ShowMenuCommand() { Name = viewModel.Name });
        }

        /// <summary>
        /// Closes the whole menu through the screen's UIRoot.
        /// </summary>
        public virtual void DoHideMenu(MenuScreenViewModel viewModel)
        {
            viewModel.UIRoot.HideMenu.OnNext(new HideMenuCommand());
        }
    }

    /// <summary>
    /// Base controller for the SoundScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class SoundScreenControllerBase : MenuScreenController
    {
        [Inject("SoundScreen")]
        public IViewModelManager SoundScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeSoundScreen(((SoundScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new SoundScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a SoundScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeSoundScreen(SoundScreenViewModel viewModel)
        {
            this.SoundScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.SoundScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the LanguageScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class LanguageScreenControllerBase : MenuScreenController
    {
        [Inject("LanguageScreen")]
        public IViewModelManager LanguageScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeLanguageScreen(((LanguageScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new LanguageScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a LanguageScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeLanguageScreen(LanguageScreenViewModel viewModel)
        {
            this.LanguageScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.LanguageScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the PurchaseScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class PurchaseScreenControllerBase : MenuScreenController
    {
        [Inject("PurchaseScreen")]
        public IViewModelManager PurchaseScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializePurchaseScreen(((PurchaseScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new PurchaseScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a PurchaseScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializePurchaseScreen(PurchaseScreenViewModel viewModel)
        {
            this.PurchaseScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.PurchaseScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the InGameScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class InGameScreenControllerBase : MenuScreenController
    {
        [Inject("InGameScreen")]
        public IViewModelManager InGameScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeInGameScreen(((InGameScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new InGameScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a InGameScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeInGameScreen(InGameScreenViewModel viewModel)
        {
            this.InGameScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.InGameScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the ContinueFromLastScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class ContinueFromLastScreenControllerBase : MenuScreenController
    {
        [Inject("ContinueFromLastScreen")]
        public IViewModelManager ContinueFromLastScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeContinueFromLastScreen(((ContinueFromLastScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new ContinueFromLastScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a ContinueFromLastScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeContinueFromLastScreen(ContinueFromLastScreenViewModel viewModel)
        {
            this.ContinueFromLastScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.ContinueFromLastScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the AutoPlayScreen. As a menu screen, its models are also initialized by
    /// MenuScreenController.
    /// </summary>
    public class AutoPlayScreenControllerBase : MenuScreenController
    {
        [Inject("AutoPlayScreen")]
        public IViewModelManager AutoPlayScreenViewModelManager { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeAutoPlayScreen(((AutoPlayScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new AutoPlayScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a AutoPlayScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeAutoPlayScreen(AutoPlayScreenViewModel viewModel)
        {
            this.AutoPlayScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.AutoPlayScreenViewModelManager.Remove(viewModel);
        }
    }

    /// <summary>
    /// Base controller for the page-select screen; UIRoot comes from MenuScreenControllerBase.
    /// </summary>
    public class SceneSelectScreenControllerBase : MenuScreenController
    {
        [Inject("SceneSelectScreen")]
        public IViewModelManager SceneSelectScreenViewModelManager { get; set; }

        /// <summary>
        /// Subscribes the command handlers; each hears only the commands of the models this controller
        /// initialized.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            this.OnCommand<GoToPageCommand>().Subscribe(this.GoToPageHandler);
            this.OnCommand<ForwardCommand>().Subscribe(this.ForwardHandler);
            this.OnCommand<BackCommand>().Subscribe(this.BackHandler);
            this.OnCommand<InitTransListCommand>().Subscribe(this.InitTransListHandler);
            this.OnCommand<OnPageLoadCommand>().Subscribe(this.OnPageLoadHandler);
            this.OnCommand<CancelLoadSeqCommand>().Subscribe(this.CancelLoadSeqHandler);
            this.OnCommand<PageLoadCompleteCommand>().Subscribe(this.PageLoadCompleteHandler);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeSceneSelectScreen(((SceneSelectScreenViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new SceneSelectScreenViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a SceneSelectScreen view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeSceneSelectScreen(SceneSelectScreenViewModel viewModel)
        {
            this.SceneSelectScreenViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.SceneSelectScreenViewModelManager.Remove(viewModel);
        }

        public virtual void GoToPageHandler(GoToPageCommand command)
        {
            this.GoToPage(command.Sender as SceneSelectScreenViewModel, command.Argument);
        }

        public virtual void ForwardHandler(ForwardCommand command)
        {
            this.Forward(command.Sender as SceneSelectScreenViewModel);
        }

        public virtual void BackHandler(BackCommand command)
        {
            this.Back(command.Sender as SceneSelectScreenViewModel);
        }

        public virtual void InitTransListHandler(InitTransListCommand command)
        {
            this.InitTransList(command.Sender as SceneSelectScreenViewModel);
        }

        public virtual void OnPageLoadHandler(OnPageLoadCommand command)
        {
            this.OnPageLoad(command.Sender as SceneSelectScreenViewModel, command);
        }

        public virtual void CancelLoadSeqHandler(CancelLoadSeqCommand command)
        {
            this.CancelLoadSeq(command.Sender as SceneSelectScreenViewModel);
        }

        public virtual void PageLoadCompleteHandler(PageLoadCompleteCommand command)
        {
            this.PageLoadComplete(command.Sender as SceneSelectScreenViewModel);
        }

        public virtual void GoToPage(SceneSelectScreenViewModel viewModel, string arg)
        {
        }

        public virtual void Forward(SceneSelectScreenViewModel viewModel)
        {
        }

        public virtual void Back(SceneSelectScreenViewModel viewModel)
        {
        }

        public virtual void InitTransList(SceneSelectScreenViewModel viewModel)
        {
        }

        public virtual void OnPageLoad(SceneSelectScreenViewModel viewModel, OnPageLoadCommand arg)
        {
        }

        public virtual void CancelLoadSeq(SceneSelectScreenViewModel viewModel)
        {
        }

        public virtual void PageLoadComplete(SceneSelectScreenViewModel viewModel)
        {
        }
    }

    /// <summary>
    /// Base controller for page tiles.
    /// </summary>
    public class TransitionTilesControllerBase : Controller
    {
        [Inject("TransitionTiles")]
        public IViewModelManager TransitionTilesViewModelManager { get; set; }

        /// <summary>
        /// Subscribes the command handlers; each hears only the commands of the models this controller
        /// initialized.
        /// </summary>
        public override void Setup()
        {
            base.Setup();
            this.OnCommand<DoTransitionCommand>().Subscribe(this.DoTransitionHandler);
            this.OnCommand<LangChangeCommand>().Subscribe(this.LangChangeHandler);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeTransitionTiles(((TransitionTilesViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new TransitionTilesViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a TransitionTiles view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeTransitionTiles(TransitionTilesViewModel viewModel)
        {
            this.TransitionTilesViewModelManager.Add(viewModel);
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.TransitionTilesViewModelManager.Remove(viewModel);
        }

        public virtual void DoTransitionHandler(DoTransitionCommand command)
        {
            this.DoTransition(command.Sender as TransitionTilesViewModel);
        }

        public virtual void LangChangeHandler(LangChangeCommand command)
        {
            this.LangChange(command.Sender as TransitionTilesViewModel);
        }

        public virtual void DoTransition(TransitionTilesViewModel viewModel)
        {
        }

        public virtual void LangChange(TransitionTilesViewModel viewModel)
        {
        }
    }

    /// <summary>
    /// Base controller for things shown during the menu; each follows the UIRoot registered under "UIRoot".
    /// </summary>
    public class ShowDuringMenuControllerBase : Controller
    {
        [Inject("ShowDuringMenu")]
        public IViewModelManager ShowDuringMenuViewModelManager { get; set; }

        [Inject("UIRoot")]
        public UIRootViewModel UIRoot { get; set; }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeShowDuringMenu(((ShowDuringMenuViewModel)(viewModel)));
        }

        public override ViewModel CreateEmpty()
        {
            return new ShowDuringMenuViewModel(this.EventAggregator);
        }

        /// <summary>
        /// Called each time a ShowDuringMenu view model is initialized. The model stays in the manager until it
        /// is disposed.
        /// </summary>
        public virtual void InitializeShowDuringMenu(ShowDuringMenuViewModel viewModel)
        {
            this.ShowDuringMenuViewModelManager.Add(viewModel);
            if (viewModel.UIRoot == null)
            {
                viewModel.UIRoot = this.UIRoot;
            }
        }

        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            this.ShowDuringMenuViewModelManager.Remove(viewModel);
        }
    }
}
