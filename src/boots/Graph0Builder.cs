/*
 * Registers the menu UI's view model managers and controllers with the uFrame dependency container
 * in Load. Each controller property returns an injected or assigned instance if there is one.
 * Otherwise it asks the container to create one on first read and caches it in its backing field.
 * Load pairs each view model type with a new ViewModelManager and registers the matching
 * controller. It then registers the shared UIRoot view model under the name "UIRoot".
 * MenuGraphLoader is the concrete loader and only forwards to the base.
 */
using uFrame.Kernel;
using UnityEngine;
using uFrame.Exceptions;
using UnityEngine.UI;
using uFrame.MVVM.Services;
using uFrame.IOC;
using uFrame.MVVM;
namespace boots
{
	public class MenuGraphLoaderBase : SystemLoader
	{
/// <summary>
/// The getter builds the view model through CreateViewModel with the identifier "UIRoot" on first
/// read and returns that cached instance on every later read.
/// </summary>
[Inject("UIRoot")]
        public virtual UIRootViewModel UIRoot
        {
            get
            {
                if (this._UIRoot == null)
                {
                    this._UIRoot = MVVMKernelExtensions.CreateViewModel<UIRootViewModel>(this, "UIRoot");
                }
                return _UIRoot;
            }
            set
            {
                
            }
        }
        
        /// <summary>
        /// Cache behind UIRoot; null until the getter first runs.
        /// </summary>
        private UIRootViewModel _UIRoot;
        
        /// <summary>
        /// Every controller property below follows this same pattern: an injected or assigned
        /// instance is returned as is. Otherwise the first read has the container build the
        /// controller, and later reads reuse it.
        /// </summary>
        [Inject]
        public virtual UIRootController UIRootController
        {
            get
            {
                if (this._UIRootController == null)
                {
                    // The as cast leaves the field null if the created object is not a
                    // UIRootController, in which case the next read tries again.
                    this._UIRootController = this.Container.CreateInstance(typeof(UIRootController)) as UIRootController;
                }
                return _UIRootController;
            }
            set
            {
                // Assigning replaces the cached controller; assigning null makes the next read
                // build a new one.
                this._UIRootController = value;
            }
        }
        
        private UIRootController _UIRootController;
        
        /// <summary>
        /// Same lazy pattern as UIRootController, for the menu screen.
        /// </summary>
        [Inject]
        public virtual MenuScreenController MenuScreenController
        {
            get
            {
                if (this._MenuScreenController == null)
                {
                    this._MenuScreenController = this.Container.CreateInstance(typeof(MenuScreenController)) as MenuScreenController;
                }
                return _MenuScreenController;
            }
            set
            {
                this._MenuScreenController = value;
            }
        }
        
        private MenuScreenController _MenuScreenController;
        
        [Inject]
        public virtual SoundScreenController SoundScreenController
        {
            get
            {
                if (this._SoundScreenController == null)
                {
                    this._SoundScreenController = this.Container.CreateInstance(typeof(SoundScreenController)) as SoundScreenController;
                }
                return _SoundScreenController;
            }
            set
            {
                this._SoundScreenController = value;
            }
        }
        
        private SoundScreenController _SoundScreenController;
        
        /// <summary>
        /// Same lazy pattern, for the in-game screen controller registered in Load.
        /// </summary>
        [Inject]
        public virtual InGameScreenController InGameScreenController
        {
            get
            {
                if (this._InGameScreenController == null)
                {
                    this._InGameScreenController = this.Container.CreateInstance(typeof(InGameScreenController)) as InGameScreenController;
                }
                return _InGameScreenController;
            }
            set
            {
                this._InGameScreenController = value;
            }
        }
        
        private InGameScreenController _InGameScreenController;
        
        [Inject]
        public virtual ContinueFromLastScreenController ContinueFromLastScreenController
        {
            get
            {
                if (this._ContinueFromLastScreenController == null)
                {
                    this._ContinueFromLastScreenController = this.Container.CreateInstance(typeof(ContinueFromLastScreenController)) as ContinueFromLastScreenController;
                }
                return _ContinueFromLastScreenController;
            }
            set
            {
                this._ContinueFromLastScreenController = value;
            }
        }
        
        private ContinueFromLastScreenController _ContinueFromLastScreenController;
        
        [Inject]
        public virtual SceneSelectScreenController SceneSelectScreenController
        {
            get
            {
                if (this._SceneSelectScreenController == null)
                {
                    this._SceneSelectScreenController = this.Container.CreateInstance(typeof(SceneSelectScreenController)) as SceneSelectScreenController;
                }
                return _SceneSelectScreenController;
            }
            set
            {
                this._SceneSelectScreenController = value;
            }
        }
        
        private SceneSelectScreenController _SceneSelectScreenController;
        
        [Inject]
        public virtual LanguageScreenController LanguageScreenController
        {
            get
            {
                if (this._LanguageScreenController == null)
                {
                    this._LanguageScreenController = this.Container.CreateInstance(typeof(LanguageScreenController)) as LanguageScreenController;
                }
                return _LanguageScreenController;
            }
            set
            {
                this._LanguageScreenController = value;
            }
        }
        
        private LanguageScreenController _LanguageScreenController;
        
        [Inject]
        public virtual ShowDuringMenuController ShowDuringMenuController
        {
            get
            {
                if (this._ShowDuringMenuController == null)
                {
                    this._ShowDuringMenuController = this.Container.CreateInstance(typeof(ShowDuringMenuController)) as ShowDuringMenuController;
                }
                return _ShowDuringMenuController;
            }
            set
            {
                this._ShowDuringMenuController = value;
            }
        }
        
        private ShowDuringMenuController _ShowDuringMenuController;
        
        [Inject]
        public virtual PurchaseScreenController PurchaseScreenController
        {
            get
            {
                if (this._PurchaseScreenController == null)
                {
                    this._PurchaseScreenController = this.Container.CreateInstance(typeof(PurchaseScreenController)) as PurchaseScreenController;
                }
                return _PurchaseScreenController;
            }
            set
            {
                this._PurchaseScreenController = value;
            }
        }
        
        private PurchaseScreenController _PurchaseScreenController;
        
        [Inject]
        public virtual AutoPlayScreenController AutoPlayScreenController
        {
            get
            {
                if (this._AutoPlayScreenController == null)
                {
                    this._AutoPlayScreenController = this.Container.CreateInstance(typeof(AutoPlayScreenController)) as AutoPlayScreenController;
                }
                return _AutoPlayScreenController;
            }
            set
            {
                this._AutoPlayScreenController = value;
            }
        }
        
        private AutoPlayScreenController _AutoPlayScreenController;
        
        /// <summary>
        /// Same lazy pattern; this controller is the last one registered in Load.
        /// </summary>
        [Inject]
        public virtual TransitionTilesController TransitionTilesController
        {
            get
            {
                if (this._TransitionTilesController == null)
                {
                    this._TransitionTilesController = this.Container.CreateInstance(typeof(TransitionTilesController)) as TransitionTilesController;
                }
                return _TransitionTilesController;
            }
            set
            {
                this._TransitionTilesController = value;
            }
        }
        
        private TransitionTilesController _TransitionTilesController;
        /// <summary>
        /// Each view model manager is registered just before its controller. Controllers are read
        /// through their properties, so any that were not injected are created at this point, and
        /// the cached instance is the one the container receives.
        /// </summary>
        public override void Load()
		{
			// Each view model type gets its own new ViewModelManager; no manager is shared between
			// types.
			Container.RegisterViewModelManager<UIRootViewModel>(new ViewModelManager<UIRootViewModel>());
            // Reading this.UIRootController here fixes which instance the container holds: the
            // injected one if present, else one made on the spot.
            Container.RegisterController<UIRootController>(this.UIRootController);
            Container.RegisterViewModelManager<MenuScreenViewModel>(new ViewModelManager<MenuScreenViewModel>());
            Container.RegisterController<MenuScreenController>(this.MenuScreenController);
            Container.RegisterViewModelManager<SoundScreenViewModel>(new ViewModelManager<SoundScreenViewModel>());
            Container.RegisterController<SoundScreenController>(this.SoundScreenController);
            Container.RegisterViewModelManager<InGameScreenViewModel>(new ViewModelManager<InGameScreenViewModel>());
            Container.RegisterController<InGameScreenController>(this.InGameScreenController);
            Container.RegisterViewModelManager<ContinueFromLastScreenViewModel>(new ViewModelManager<ContinueFromLastScreenViewModel>());
            Container.RegisterController<ContinueFromLastScreenController>(this.ContinueFromLastScreenController);
            Container.RegisterViewModelManager<SceneSelectScreenViewModel>(new ViewModelManager<SceneSelectScreenViewModel>());
            Container.RegisterController<SceneSelectScreenController>(this.SceneSelectScreenController);
            Container.RegisterViewModelManager<LanguageScreenViewModel>(new ViewModelManager<LanguageScreenViewModel>());
            Container.RegisterController<LanguageScreenController>(this.LanguageScreenController);
            Container.RegisterViewModelManager<ShowDuringMenuViewModel>(new ViewModelManager<ShowDuringMenuViewModel>());
            Container.RegisterController<ShowDuringMenuController>(this.ShowDuringMenuController);
            Container.RegisterViewModelManager<PurchaseScreenViewModel>(new ViewModelManager<PurchaseScreenViewModel>());
            Container.RegisterController<PurchaseScreenController>(this.PurchaseScreenController);
            Container.RegisterViewModelManager<AutoPlayScreenViewModel>(new ViewModelManager<AutoPlayScreenViewModel>());
            Container.RegisterController<AutoPlayScreenController>(this.AutoPlayScreenController);
            // Eleven view model types are registered this way. A new screen needs its own manager
            // line, its own controller line and a controller property above.
            Container.RegisterViewModelManager<TransitionTilesViewModel>(new ViewModelManager<TransitionTilesViewModel>());
            Container.RegisterController<TransitionTilesController>(this.TransitionTilesController);

			// This runs after every manager and controller above is registered. Reading UIRoot
			// creates the view model if nothing read it earlier. That instance is registered under
			// "UIRoot", the same name the Inject attribute on the property uses.
			Container.RegisterViewModel<UIRootViewModel>(UIRoot, "UIRoot");
		}
	}
	
	/// <summary>
	/// Concrete loader; it holds no registrations of its own.
	/// </summary>
	public class MenuGraphLoader : MenuGraphLoaderBase
	{
	  
		public override void Load()
		{
			// Without this call, none of the base registrations would reach the container.
			base.Load();
		}
	}
}
