/*
 * Declares a view model for a paged menu screen that routes page-turn requests into a page-loading
 * state machine and keeps four values computed from other properties. Bind must run first. It
 * creates every signal, property, collection and the PageLoadState machine, attaches the computed
 * values, and subscribes handlers that turn GoToPage, Forward, Back, CancelLoadSeq and
 * PageLoadComplete into the LoadPage, Cancel and FinishedLoading triggers. The Execute methods
 * only publish commands on those signals, so a view calling ExecuteForward ends with LoadPage
 * fired on the machine. Read and Write persist four flags and the current state by name.
 */
using System;
using uFrame.Kernel;
using System.Linq;
using uFrame.MVVM;
using UniRx;
using uFrame.IOC;
using Invert.StateMachine;
using uFrame.MVVM.Services;
using System.Collections.Generic;
using System.Collections;
using boots;

namespace boots
{
    public class SceneSelectScreenViewModelBase : MenuScreenViewModel
    {
        /// <summary>
        /// Holds the subscriptions returned by ToComputed in the Reset methods. Each is kept so the
        /// next Reset call can dispose the old computation before attaching a new one.
        /// </summary>
        private System.IDisposable _InitializationCompleteDisposable;
        private System.IDisposable _NextForwardNameDisposable;
        private System.IDisposable _NextBackNameDisposable;
        private System.IDisposable _ViewingIndexDisposable;
        /// <summary>
        /// The page-loading state machine itself. It is created in Bind, and Read and Write save
        /// and restore its current state by name.
        /// </summary>
        private PageLoadState _PageLoadStateProperty;
        /// <summary>
        /// All of these stay null until Bind creates them, so no accessor below may be used before
        /// Bind. The first four get computations in Bind; the others have none attached here.
        /// </summary>
        private P<bool> _InitializationCompleteProperty;
        private P<string> _NextForwardNameProperty;
        private P<string> _NextBackNameProperty;
        private P<int> _ViewingIndexProperty;
        private P<string> _PrefabFolderNameProperty;
        private P<string> _ViewingPageProperty;
        private P<bool> _InitializedProperty;
        private P<bool> _CanTurnPagesProperty;
        private P<bool> _AutoPlayOnProperty;
        private P<bool> _GamesDisabledProperty;
        /// <summary>
        /// Page-name lists created in Bind and registered as collections in FillProperties. Read
        /// and Write do not touch them.
        /// </summary>
        private ModelCollection<string> _FullTransitionList;
        private ModelCollection<string> _PaidPageList;
        private ModelCollection<string> _GamesPageList;
        private ModelCollection<string> _BizPageList;
        private ModelCollection<string> _IgnorePageList;
        /// <summary>
        /// Bind gives handlers to GoToPage, Forward, Back, CancelLoadSeq and PageLoadComplete,
        /// while InitTransList and OnPageLoad get none here.
        /// </summary>
        private Signal<GoToPageCommand> _GoToPage;
        private Signal<ForwardCommand> _Forward;
        private Signal<BackCommand> _Back;
        private Signal<InitTransListCommand> _InitTransList;
        private Signal<OnPageLoadCommand> _OnPageLoad;
        private Signal<CancelLoadSeqCommand> _CancelLoadSeq;
        private Signal<PageLoadCompleteCommand> _PageLoadComplete;

        /// <summary>
        /// Only hands the aggregator to the base. No field of this class exists until Bind runs.
        /// </summary>
        public SceneSelectScreenViewModelBase(IEventAggregator aggregator) : 
                base(aggregator)
        {
        }

        #region Components
        /// <summary>
        /// Exposes the machine object, while PageLoadState below reads or replaces its current
        /// State through Value.
        /// </summary>
        public virtual PageLoadState PageLoadStateProperty
        {
            get { return _PageLoadStateProperty; }
            set { _PageLoadStateProperty = value; }
        }
        /// <summary>
        /// Assigning here sets the current state directly through Value, without firing any of the
        /// triggers the signal handlers use.
        /// </summary>
        public virtual Invert.StateMachine.State PageLoadState
        {
            get { return PageLoadStateProperty.Value; }
            set { PageLoadStateProperty.Value = value; }
        }
        #endregion
        #region Properties
        public virtual P<bool> InitializationCompleteProperty
        {
            get { return _InitializationCompleteProperty; }
            set { _InitializationCompleteProperty = value; }
        }
        public virtual P<string> NextForwardNameProperty
        {
            get { return _NextForwardNameProperty; }
            set { _NextForwardNameProperty = value; }
        }
        public virtual P<string> NextBackNameProperty
        {
            get { return _NextBackNameProperty; }
            set { _NextBackNameProperty = value; }
        }
        public virtual P<int> ViewingIndexProperty
        {
            get { return _ViewingIndexProperty; }
            set { _ViewingIndexProperty = value; }
        }
        public virtual P<string> PrefabFolderNameProperty
        {
            get { return _PrefabFolderNameProperty; }
            set { _PrefabFolderNameProperty = value; }
        }
        public virtual P<string> ViewingPageProperty
        {
            get { return _ViewingPageProperty; }
            set { _ViewingPageProperty = value; }
        }
        public virtual P<bool> InitializedProperty
        {
            get { return _InitializedProperty; }
            set { _InitializedProperty = value; }
        }
        public virtual P<bool> CanTurnPagesProperty
        {
            get { return _CanTurnPagesProperty; }
            set { _CanTurnPagesProperty = value; }
        }
        public virtual P<bool> AutoPlayOnProperty
        {
            get { return _AutoPlayOnProperty; }
            set { _AutoPlayOnProperty = value; }
        }
        public virtual P<bool> GamesDisabledProperty
        {
            get { return _GamesDisabledProperty; }
            set { _GamesDisabledProperty = value; }
        }
        /// <summary>
        /// These value accessors dereference the backing objects, so calling any of them before
        /// Bind fails with a null reference.
        /// </summary>
        public virtual bool InitializationComplete
        {
            get { return InitializationCompleteProperty.Value; }
            set { InitializationCompleteProperty.Value = value; }
        }
        public virtual string NextForwardName
        {
            get { return NextForwardNameProperty.Value; }
            set { NextForwardNameProperty.Value = value; }
        }
        public virtual string NextBackName
        {
            get { return NextBackNameProperty.Value; }
            set { NextBackNameProperty.Value = value; }
        }
        public virtual int ViewingIndex
        {
            get { return ViewingIndexProperty.Value; }
            set { ViewingIndexProperty.Value = value; }
        }
        public virtual string PrefabFolderName
        {
            get { return PrefabFolderNameProperty.Value; }
            set { PrefabFolderNameProperty.Value = value; }
        }
        public virtual string ViewingPage
        {
            get { return ViewingPageProperty.Value; }
            set { ViewingPageProperty.Value = value; }
        }
        public virtual bool Initialized
        {
            get { return InitializedProperty.Value; }
            set { InitializedProperty.Value = value; }
        }
        public virtual bool CanTurnPages
        {
            get { return CanTurnPagesProperty.Value; }
            set { CanTurnPagesProperty.Value = value; }
        }
        public virtual bool AutoPlayOn
        {
            get { return AutoPlayOnProperty.Value; }
            set { AutoPlayOnProperty.Value = value; }
        }
        public virtual bool GamesDisabled
        {
            get { return GamesDisabledProperty.Value; }
            set { GamesDisabledProperty.Value = value; }
        }
        #endregion
        #region Collections
        public virtual ModelCollection<string> FullTransitionList
        {
            get { return _FullTransitionList; }
            set { _FullTransitionList = value; }
        }
        public virtual ModelCollection<string> PaidPageList
        {
            get { return _PaidPageList; }
            set { _PaidPageList = value; }
        }
        public virtual ModelCollection<string> GamesPageList
        {
            get { return _GamesPageList; }
            set { _GamesPageList = value; }
        }
        public virtual ModelCollection<string> BizPageList
        {
            get { return _BizPageList; }
            set { _BizPageList = value; }
        }
        public virtual ModelCollection<string> IgnorePageList
        {
            get { return _IgnorePageList; }
            set { _IgnorePageList = value; }
        }
        #endregion
        #region Signals
        public virtual Signal<GoToPageCommand> GoToPage
        {
            get { return _GoToPage; }
            set { _GoToPage = value; }
        }
        public virtual Signal<ForwardCommand> Forward
        {
            get { return _Forward; }
            set { _Forward = value; }
        }
        public virtual Signal<BackCommand> Back
        {
            get { return _Back; }
            set { _Back = value; }
        }
        public virtual Signal<InitTransListCommand> InitTransList
        {
            get { return _InitTransList; }
            set { _InitTransList = value; }
        }
        public virtual Signal<OnPageLoadCommand> OnPageLoad
        {
            get { return _OnPageLoad; }
            set { _OnPageLoad = value; }
        }
        public virtual Signal<CancelLoadSeqCommand> CancelLoadSeq
        {
            get { return _CancelLoadSeq; }
            set { _CancelLoadSeq = value; }
        }
        public virtual Signal<PageLoadCompleteCommand> PageLoadComplete
        {
            get { return _PageLoadComplete; }
            set { _PageLoadComplete = value; }
        }
        #endregion

        /// <summary>
        /// Creates all members first and wires them afterward. The order matters because the Reset
        /// calls, the AddComputer line and the subscriptions all use objects created above them.
        /// </summary>
        public override void Bind()
        {
            // Base members are bound before this class creates its own.
            base.Bind();
            this.GoToPage = new Signal<GoToPageCommand>(this);
            this.Forward = new Signal<ForwardCommand>(this);
            this.Back = new Signal<BackCommand>(this);
            this.InitTransList = new Signal<InitTransListCommand>(this);
            this.OnPageLoad = new Signal<OnPageLoadCommand>(this);
            this.CancelLoadSeq = new Signal<CancelLoadSeqCommand>(this);
            this.PageLoadComplete = new Signal<PageLoadCompleteCommand>(this);
            this._InitializationCompleteProperty = new P<bool>(this, "InitializationComplete");
            this._NextForwardNameProperty = new P<string>(this, "NextForwardName");
            this._NextBackNameProperty = new P<string>(this, "NextBackName");
            this._ViewingIndexProperty = new P<int>(this, "ViewingIndex");
            this._PrefabFolderNameProperty = new P<string>(this, "PrefabFolderName");
            this._ViewingPageProperty = new P<string>(this, "ViewingPage");
            this._InitializedProperty = new P<bool>(this, "Initialized");
            this._CanTurnPagesProperty = new P<bool>(this, "CanTurnPages");
            this._AutoPlayOnProperty = new P<bool>(this, "AutoPlayOn");
            this._GamesDisabledProperty = new P<bool>(this, "GamesDisabled");
            this._FullTransitionList = new ModelCollection<string>(this, "FullTransitionList");
            this._PaidPageList = new ModelCollection<string>(this, "PaidPageList");
            this._GamesPageList = new ModelCollection<string>(this, "GamesPageList");
            this._BizPageList = new ModelCollection<string>(this, "BizPageList");
            this._IgnorePageList = new ModelCollection<string>(this, "IgnorePageList");
            // The machine is created after InitializationCompleteProperty, which is handed to its
            // InitDone transition below.
            this._PageLoadStateProperty = new PageLoadState(this, "PageLoadState");
            // Each Reset attaches a computation over dependents that already exist. ViewingIndex
            // is reset after the two names that depend on it; this works because the names list
            // the ViewingIndex property object, not its computed value.
            this.ResetInitializationComplete();
            this.ResetNextForwardName();
            this.ResetNextBackName();
            this.ResetViewingIndex();
			// Registers InitializationCompleteProperty with the InitDone transition. This links
			// the Initialized flag, through ComputeInitializationComplete, to that transition.
			PageLoadStateProperty.InitDone.AddComputer(InitializationCompleteProperty);
			// GoToPage, Forward and Back all fire the same LoadPage trigger with true, so the
			// trigger carries nothing about which one was sent. The handler ignores the command,
			// including GoToPage's Argument.
			GoToPage.Subscribe((GoToPageCommand _)=>
			{
				PageLoadStateProperty.LoadPage.OnNext(true);
			});
			Forward.Subscribe((ForwardCommand _)=>
			{
				PageLoadStateProperty.LoadPage.OnNext(true);
			});
			Back.Subscribe((BackCommand _)=>
			{
				PageLoadStateProperty.LoadPage.OnNext(true);
			});
			// CancelLoadSeq maps to the Cancel trigger and PageLoadComplete maps to
			// FinishedLoading, each fired with true.
			CancelLoadSeq.Subscribe((CancelLoadSeqCommand _)=>
			{
				PageLoadStateProperty.Cancel.OnNext(true);
			});
			PageLoadComplete.Subscribe((PageLoadCompleteCommand _)=>
			{
				PageLoadStateProperty.FinishedLoading.OnNext(true);
			});
        }

        /// <summary>
        /// Wraps the page name in a GoToPageCommand. The handler Bind attaches does not read
        /// Argument; it only fires LoadPage.
        /// </summary>
        public virtual void ExecuteGoToPage(string argument)
        {
            GoToPage.OnNext(new GoToPageCommand()
            {
				Argument = argument,
			});
        }

        /// <summary>
        /// Publishes an empty command, which the Bind handler turns into LoadPage. ExecuteBack
        /// below takes the same path.
        /// </summary>
        public virtual void ExecuteForward()
        {
            Forward.OnNext(new ForwardCommand());
        }

        public virtual void ExecuteBack()
        {
            Back.OnNext(new BackCommand());
        }

        /// <summary>
        /// Publishes on InitTransList, which Bind leaves without a handler.
        /// </summary>
        public virtual void ExecuteInitTransList()
        {
            InitTransList.OnNext(new InitTransListCommand());
        }

        /// <summary>
        /// The Bind handler turns this into the Cancel trigger.
        /// </summary>
        public virtual void ExecuteCancelLoadSeq()
        {
            CancelLoadSeq.OnNext(new CancelLoadSeqCommand());
        }

        /// <summary>
        /// The Bind handler turns this into the FinishedLoading trigger.
        /// </summary>
        public virtual void ExecutePageLoadComplete()
        {
            PageLoadComplete.OnNext(new PageLoadCompleteCommand());
        }

        /// <summary>
        /// Unlike the other Execute methods, this takes a ready-made command and publishes it
        /// unchanged on OnPageLoad, which has no handler in Bind.
        /// </summary>
        public virtual void Execute(OnPageLoadCommand argument)
        {
            OnPageLoad.OnNext(argument);
        }

        /// <summary>
        /// Restores the four flags and the state. The computed values, PrefabFolderName,
        /// ViewingPage and the collections are not read here.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.Initialized = stream.DeserializeBool("Initialized");
            this.CanTurnPages = stream.DeserializeBool("CanTurnPages");
            this.AutoPlayOn = stream.DeserializeBool("AutoPlayOn");
            this.GamesDisabled = stream.DeserializeBool("GamesDisabled");
            // SetState receives the name Write stored from PageLoadState.Name, so a saved stream
            // only restores if the machine still has a state with that name.
            this._PageLoadStateProperty.SetState(stream.DeserializeString("PageLoadState"));
        }

        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("Initialized", this.Initialized);
            stream.SerializeBool("CanTurnPages", this.CanTurnPages);
            stream.SerializeBool("AutoPlayOn", this.AutoPlayOn);
            stream.SerializeBool("GamesDisabled", this.GamesDisabled);
            // Stores the current state by its Name, the form SetState accepts in Read.
            stream.SerializeString("PageLoadState", this.PageLoadState.Name);
        }

        /// <summary>
        /// Registers each signal under its name with a parameter type. GoToPage takes a string,
        /// OnPageLoad takes a whole OnPageLoadCommand, and the other five take typeof(void).
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("GoToPage", this.GoToPage){ ParameterType = typeof(string),
			});
            list.Add(new ViewModelCommandInfo("Forward", this.Forward){ ParameterType = typeof(void),
			});
            list.Add(new ViewModelCommandInfo("Back", this.Back){ ParameterType = typeof(void),
			});
            list.Add(new ViewModelCommandInfo("InitTransList", this.InitTransList){ ParameterType = typeof(void),
			});
            list.Add(new ViewModelCommandInfo("OnPageLoad", this.OnPageLoad){ ParameterType = typeof(OnPageLoadCommand),
			});
            list.Add(new ViewModelCommandInfo("CancelLoadSeq", this.CancelLoadSeq){ ParameterType = typeof(void),
			});
            list.Add(new ViewModelCommandInfo("PageLoadComplete", this.PageLoadComplete){ ParameterType = typeof(void),
			});
        }

        /// <summary>
        /// The last flag is true for exactly the four properties Bind makes computed, and the
        /// second flag is true for exactly the five collections. New entries should follow the same
        /// pattern.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(this._InitializationCompleteProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._NextForwardNameProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._NextBackNameProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._ViewingIndexProperty, false, false, false, true));
            list.Add(new ViewModelPropertyInfo(this._PrefabFolderNameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._ViewingPageProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._InitializedProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._CanTurnPagesProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._AutoPlayOnProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._GamesDisabledProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._PageLoadStateProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(this._FullTransitionList, false, true, false, false));
            list.Add(new ViewModelPropertyInfo(this._PaidPageList, false, true, false, false));
            list.Add(new ViewModelPropertyInfo(this._GamesPageList, false, true, false, false));
            list.Add(new ViewModelPropertyInfo(this._BizPageList, false, true, false, false));
            list.Add(new ViewModelPropertyInfo(this._IgnorePageList, false, true, false, false));
        }

        #region DependedProperties
        /// <summary>
        /// Gets the properties that the value of the InitializationCompleteProperty depends on.
        /// </summary>
        /// <returns>A collection of IObservableProperty instances.</returns>
        public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetInitializationCompleteDependents()
        {
			// InitializationComplete is recomputed only from Initialized. For example, setting
			// Initialized re-runs ComputeInitializationComplete, and that result feeds the
			// InitDone link.
			yield return InitializedProperty;
			yield break;
        }

        /// <summary>
        /// Gets the properties that the value of the NextForwardNameProperty depends on.
        /// </summary>
        /// <returns>A collection of IObservableProperty instances.</returns>
        public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetNextForwardNameDependents()
        {
			// Both page names follow ViewingIndex. If ViewingIndex moves from 2 to 3,
			// ComputeNextForwardName and ComputeNextBackName run again.
			yield return _ViewingIndexProperty;
			yield break;
        }

        /// <summary>
        /// Gets the properties that the value of the NextBackNameProperty depends on.
        /// </summary>
        /// <returns>A collection of IObservableProperty instances.</returns>
        public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetNextBackNameDependents()
        {
			yield return _ViewingIndexProperty;
			yield break;
        }

        /// <summary>
        /// Gets the properties that the value of the ViewingIndexProperty depends on.
        /// </summary>
        /// <returns>A collection of IObservableProperty instances.</returns>
        public virtual System.Collections.Generic.IEnumerable<IObservableProperty> GetViewingIndexDependents()
        {
			// A change to ViewingPage or ForwardSelectedProperty recomputes ViewingIndex, which in
			// turn recomputes both page names.
			yield return ViewingPageProperty;
			yield return ForwardSelectedProperty;
			yield break;
        }
        #endregion

        /// <summary>
        /// Disposing the previous computation first keeps repeated calls from stacking several
        /// computations on one property. DisposeWith(this) ties the new one to this view model's
        /// disposal. The other three Reset methods follow the same steps.
        /// </summary>
        public virtual void ResetInitializationComplete()
        {
            if (_InitializationCompleteDisposable != null)
                _InitializationCompleteDisposable.Dispose();
            _InitializationCompleteDisposable = _InitializationCompleteProperty.ToComputed(() => ComputeInitializationComplete(), GetInitializationCompleteDependents().ToArray()).DisposeWith(this);
        }

        public virtual void ResetNextForwardName()
        {
            if (_NextForwardNameDisposable != null)
                _NextForwardNameDisposable.Dispose();
            _NextForwardNameDisposable = _NextForwardNameProperty.ToComputed(() => ComputeNextForwardName(), GetNextForwardNameDependents().ToArray()).DisposeWith(this);
        }

        public virtual void ResetNextBackName()
        {
            if (_NextBackNameDisposable != null)
                _NextBackNameDisposable.Dispose();
            _NextBackNameDisposable = _NextBackNameProperty.ToComputed(() => ComputeNextBackName(), GetNextBackNameDependents().ToArray()).DisposeWith(this);
        }

        public virtual void ResetViewingIndex()
        {
            if (_ViewingIndexDisposable != null)
                _ViewingIndexDisposable.Dispose();
            _ViewingIndexDisposable = _ViewingIndexProperty.ToComputed(() => ComputeViewingIndex(), GetViewingIndexDependents().ToArray()).DisposeWith(this);
        }

        /// <summary>
        /// Returns false. InitializationComplete therefore stays false, whatever Initialized holds,
        /// unless a subclass overrides this.
        /// </summary>
        public virtual bool ComputeInitializationComplete()
        {
            return default(bool);
        }

        /// <summary>
        /// Returns null, so NextForwardName stays null after every recompute unless overridden.
        /// </summary>
        public virtual string ComputeNextForwardName()
        {
            return default(string);
        }

        /// <summary>
        /// Returns null, so NextBackName stays null after every recompute unless overridden.
        /// </summary>
        public virtual string ComputeNextBackName()
        {
            return default(string);
        }

        /// <summary>
        /// Returns 0. ViewingIndex therefore stays 0 whatever ViewingPage holds, and the two names
        /// always recompute against index 0, unless overridden.
        /// </summary>
        public virtual int ComputeViewingIndex()
        {
            return default(int);
        }
    }
}
