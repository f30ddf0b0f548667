/*
 * Adds the scene-select screen's state and commands on top of an inherited menu-screen view. It
 * seeds six SceneSelectScreenViewModel properties from serialized fields and binds two UI toggles
 * to AutoPlayOn and GamesDisabled. It also routes the model's InitTransList command to an
 * overridable hook. The Execute methods send Forward, Back, GoToPage, InitTransList, page-load and
 * cancel commands into the model's signals, each stamped with that model as Sender.
 * InitializeViewModel and Bind call their base versions first, so the inherited setup and bindings
 * are in place before this screen's own.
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
    public class SceneSelectScreenBase : MenuScreenView
    {
#region View Model Properties
        /// <summary>
        /// Starting values copied onto the model by InitializeViewModel; among these, only
        /// AutoPlayOn and GamesDisabled also get a live UI binding in Bind.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public string _PrefabFolderName = default(string);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public string _ViewingPage = default(string);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _Initialized = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _CanTurnPages = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _AutoPlayOn = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _GamesDisabled = default(bool);
#endregion
#region AutoPlayOn
        /// <summary>
        /// The control handed to BindToggleToProperty for AutoPlayOnProperty; FormerlySerializedAs
        /// keeps data stored under the key _AutoPlayOntoggle loading into it.
        /// </summary>
        [UFGroup("AutoPlayOn")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_AutoPlayOntoggle")]
        [HideInInspector]
        protected UnityEngine.UI.Toggle _AutoPlayOnToggle;

        [UFToggleGroup("AutoPlayOn")]
        [HideInInspector]
        public bool _BindAutoPlayOn = true;
#endregion
#region GamesDisabled
        [UFGroup("GamesDisabled")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_GamesDisabledtoggle")]
        [HideInInspector]
        protected UnityEngine.UI.Toggle _GamesDisabledToggle;

        /// <summary>
        /// When false, Bind leaves _GamesDisabledToggle unbound; the serialized _GamesDisabled
        /// still seeds the model.
        /// </summary>
        [UFToggleGroup("GamesDisabled")]
        [HideInInspector]
        public bool _BindGamesDisabled = true;
#endregion
#region InitTransList

        /// <summary>
        /// InitTransList is a command rather than a property, so its group has only this switch and
        /// no UI control field.
        /// </summary>
        [UFToggleGroup("InitTransList")]
        [HideInInspector]
        public bool _BindInitTransList = true;
#endregion
        public SceneSelectScreenBase () : 
                base()
        {
        }
        
        public override string DefaultIdentifier
        {
            get
            {
                return base.DefaultIdentifier;
            }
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
                // Hard cast to SceneSelectScreenViewModel; a model of another type throws
                // InvalidCastException.
                return (SceneSelectScreenViewModel)this.ViewModelObject;
            }
        }
        
        /// <summary>
        /// The inherited initialization runs before the cast. A wrong model type therefore fails
        /// only after the base step has already changed it.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            var castedViewModel = (SceneSelectScreenViewModel)model;
            castedViewModel.PrefabFolderName = this._PrefabFolderName;
            castedViewModel.ViewingPage = this._ViewingPage;
            castedViewModel.Initialized = this._Initialized;
            castedViewModel.CanTurnPages = this._CanTurnPages;
            castedViewModel.AutoPlayOn = this._AutoPlayOn;
            castedViewModel.GamesDisabled = this._GamesDisabled;
        }
        
        /// <summary>
        /// Each binding has its own switch, so turning one off leaves the others in place;
        /// base.Bind sets up the inherited bindings first.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            if ((this._BindAutoPlayOn == true))
            {
                UGUIExtensions.BindToggleToProperty(this, this._AutoPlayOnToggle, this.SceneSelectScreen.AutoPlayOnProperty);
            }
            if ((this._BindGamesDisabled == true))
            {
                UGUIExtensions.BindToggleToProperty(this, this._GamesDisabledToggle, this.SceneSelectScreen.GamesDisabledProperty);
            }
            if ((this._BindInitTransList == true))
            {
                // Subscribes InitTransListExecuted to the model's InitTransList signal, the same
                // signal ExecuteInitTransList pushes into.
                ViewBindings.BindCommandExecuted(this, this.SceneSelectScreen.InitTransList, this.InitTransListExecuted);
            }
        }
        
        /// <summary>
        /// Empty hook receiving each executed InitTransListCommand; override it to react.
        /// </summary>
        public virtual void InitTransListExecuted(InitTransListCommand command)
        {
        }
        
        /// <summary>
        /// Parameterless overloads create a new command with Sender set to this view's model and
        /// push it straight into the signal.
        /// </summary>
        public virtual void ExecuteForward()
        {
            SceneSelectScreen.Forward.OnNext(new ForwardCommand() { Sender = this.SceneSelectScreen });
        }
        
        public virtual void ExecuteBack()
        {
            SceneSelectScreen.Back.OnNext(new BackCommand() { Sender = this.SceneSelectScreen });
        }
        
        public virtual void ExecuteInitTransList()
        {
            SceneSelectScreen.InitTransList.OnNext(new InitTransListCommand() { Sender = this.SceneSelectScreen });
        }
        
        public virtual void ExecuteCancelLoadSeq()
        {
            SceneSelectScreen.CancelLoadSeq.OnNext(new CancelLoadSeqCommand() { Sender = this.SceneSelectScreen });
        }
        
        public virtual void ExecutePageLoadComplete()
        {
            SceneSelectScreen.PageLoadComplete.OnNext(new PageLoadCompleteCommand() { Sender = this.SceneSelectScreen });
        }
        
        /// <summary>
        /// Overwrites the caller's Sender before pushing, the same as every other command overload
        /// below.
        /// </summary>
        public virtual void ExecuteGoToPage(GoToPageCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.GoToPage.OnNext(command);
        }
        
        public virtual void ExecuteForward(ForwardCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.Forward.OnNext(command);
        }
        
        public virtual void ExecuteBack(BackCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.Back.OnNext(command);
        }
        
        public virtual void ExecuteInitTransList(InitTransListCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.InitTransList.OnNext(command);
        }
        
        /// <summary>
        /// OnPageLoad has only this command overload, so callers must build the OnPageLoadCommand
        /// themselves.
        /// </summary>
        public virtual void ExecuteOnPageLoad(OnPageLoadCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.OnPageLoad.OnNext(command);
        }
        
        public virtual void ExecuteCancelLoadSeq(CancelLoadSeqCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.CancelLoadSeq.OnNext(command);
        }
        
        public virtual void ExecutePageLoadComplete(PageLoadCompleteCommand command)
        {
            command.Sender = this.SceneSelectScreen;
            this.SceneSelectScreen.PageLoadComplete.OnNext(command);
        }
        
        /// <summary>
        /// Wraps the string as the command's Argument: ExecuteGoToPage("2") sends a GoToPageCommand
        /// with Argument "2". The text is not checked here, so null or empty passes through
        /// unchanged.
        /// </summary>
        public virtual void ExecuteGoToPage(string arg)
        {
            GoToPageCommand command = new GoToPageCommand() { Sender = this.SceneSelectScreen, Argument = arg };
            SceneSelectScreen.GoToPage.OnNext(command);
        }
    }
}
