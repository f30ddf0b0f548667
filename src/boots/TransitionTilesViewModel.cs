/*
 * Holds one transition tile's state as eight observable properties (a name, a page string and six
 * flags) plus two parameterless command signals. It registers all of them with the framework for
 * command and property discovery. Bind creates every signal and property object, so the value
 * wrappers dereference null until Bind has run. Read and Write persist only the six bool flags
 * under fixed string keys, while TransitionName and NonVisiblePage are left out. The derived
 * TransitionTilesViewModel adds an injected manager for scene-select view models and returns its
 * first entry.
 */
using System.Collections.Generic;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine;
using uFrame.MVVM.Bindings;
using System.Linq;
using uFrame.IOC;
namespace boots
{
    public class TransitionTilesViewModelBase : ViewModel
    {
        /// <summary>
        /// Backing fields are null until Bind assigns them; the *Property setters can replace them
        /// afterwards, and the value wrappers then use the replacement.
        /// </summary>
        private P<string> _TransitionNameProperty;
        private P<bool> _IsEnabledProperty;
        private P<string> _NonVisiblePageProperty;
        private P<bool> _IsForPurchaseProperty;
        private P<bool> _IsGameProperty;
        private P<bool> _IsBizProperty;
        private P<bool> _IgnoreOnPageTurnProperty;
        private P<bool> _IsInBuildProperty;
        /// <summary>
        /// Signals are created in Bind, so DoTransition and LangChange return null before then.
        /// </summary>
        private Signal<DoTransitionCommand> _DoTransition;
        private Signal<LangChangeCommand> _LangChange;
        
        public TransitionTilesViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
        
        public virtual P<string> TransitionNameProperty
        {
            get { return _TransitionNameProperty; }
            set { _TransitionNameProperty = value; }
        }
        
        public virtual P<bool> IsEnabledProperty
        {
            get { return _IsEnabledProperty; }
            set { _IsEnabledProperty = value; }
        }
        
        public virtual P<string> NonVisiblePageProperty
        {
            get { return _NonVisiblePageProperty; }
            set { _NonVisiblePageProperty = value; }
        }
        
        public virtual P<bool> IsForPurchaseProperty
        {
            get { return _IsForPurchaseProperty; }
            set { _IsForPurchaseProperty = value; }
        }
        
        public virtual P<bool> IsGameProperty
        {
            get { return _IsGameProperty; }
            set { _IsGameProperty = value; }
        }
        
        public virtual P<bool> IsBizProperty
        {
            get { return _IsBizProperty; }
            set { _IsBizProperty = value; }
        }
        
        public virtual P<bool> IgnoreOnPageTurnProperty
        {
            get { return _IgnoreOnPageTurnProperty; }
            set { _IgnoreOnPageTurnProperty = value; }
        }
        
        public virtual P<bool> IsInBuildProperty
        {
            get { return _IsInBuildProperty; }
            set { _IsInBuildProperty = value; }
        }
        
        /// <summary>
        /// Goes through the virtual TransitionNameProperty accessor, so an override of that
        /// accessor changes what is read and written here; before Bind this throws
        /// NullReferenceException.
        /// </summary>
        public virtual string TransitionName
        {
            get
            {
                return TransitionNameProperty.Value;
            }
            set
            {
                TransitionNameProperty.Value = value;
            }
        }
        
        public virtual bool IsEnabled
        {
            get
            {
                return IsEnabledProperty.Value;
            }
            set
            {
                IsEnabledProperty.Value = value;
            }
        }
        
        public virtual string NonVisiblePage
        {
            get
            {
                return NonVisiblePageProperty.Value;
            }
            set
            {
                NonVisiblePageProperty.Value = value;
            }
        }
        
        public virtual bool IsForPurchase
        {
            get
            {
                return IsForPurchaseProperty.Value;
            }
            set
            {
                IsForPurchaseProperty.Value = value;
            }
        }
        
        public virtual bool IsGame
        {
            get
            {
                return IsGameProperty.Value;
            }
            set
            {
                IsGameProperty.Value = value;
            }
        }
        
        public virtual bool IsBiz
        {
            get
            {
                return IsBizProperty.Value;
            }
            set
            {
                IsBizProperty.Value = value;
            }
        }
        
        /// <summary>
        /// Stored and serialized like the other flags; nothing in this class reads it to change
        /// behaviour.
        /// </summary>
        public virtual bool IgnoreOnPageTurn
        {
            get
            {
                return IgnoreOnPageTurnProperty.Value;
            }
            set
            {
                IgnoreOnPageTurnProperty.Value = value;
            }
        }
        
        public virtual bool IsInBuild
        {
            get
            {
                return IsInBuildProperty.Value;
            }
            set
            {
                IsInBuildProperty.Value = value;
            }
        }
        public virtual Signal<DoTransitionCommand> DoTransition
        {
            get
            {
                return _DoTransition;
            }
            set
            {
                _DoTransition = value;
            }
        }
        
        public virtual Signal<LangChangeCommand> LangChange
        {
            get
            {
                return _LangChange;
            }
            set
            {
                _LangChange = value;
            }
        }
        
        /// <summary>
        /// Base binding runs first, then both signals and all eight property objects are created,
        /// each named with the same string as its public wrapper. Calling Bind again replaces them
        /// with new objects, so anything still holding the old ones stops seeing later changes.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            this.DoTransition = new Signal<DoTransitionCommand>(this);
            this.LangChange = new Signal<LangChangeCommand>(this);
            _TransitionNameProperty = new P<string>(this, "TransitionName");
            _IsEnabledProperty = new P<bool>(this, "IsEnabled");
            _NonVisiblePageProperty = new P<string>(this, "NonVisiblePage");
            _IsForPurchaseProperty = new P<bool>(this, "IsForPurchase");
            _IsGameProperty = new P<bool>(this, "IsGame");
            _IsBizProperty = new P<bool>(this, "IsBiz");
            _IgnoreOnPageTurnProperty = new P<bool>(this, "IgnoreOnPageTurn");
            _IsInBuildProperty = new P<bool>(this, "IsInBuild");
        }
        
        /// <summary>
        /// Pushes a new DoTransitionCommand with no Sender set; Bind must have run, or DoTransition
        /// is null.
        /// </summary>
        public virtual void ExecuteDoTransition()
        {
            DoTransition.OnNext(new DoTransitionCommand());
        }
        
        /// <summary>
        /// Like ExecuteDoTransition: a fresh LangChangeCommand without a Sender, which needs the
        /// signal Bind creates.
        /// </summary>
        public virtual void ExecuteLangChange()
        {
            LangChange.OnNext(new LangChangeCommand());
        }
        
        /// <summary>
        /// Reads the six flags by the same keys Write uses and sets them through the wrappers.
        /// Neither string property is read here, so both keep their current values.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            this.IsEnabled = stream.DeserializeBool("IsEnabled");
            this.IsForPurchase = stream.DeserializeBool("IsForPurchase");
            this.IsGame = stream.DeserializeBool("IsGame");
            this.IsBiz = stream.DeserializeBool("IsBiz");
            this.IgnoreOnPageTurn = stream.DeserializeBool("IgnoreOnPageTurn");
            this.IsInBuild = stream.DeserializeBool("IsInBuild");
        }
        
        /// <summary>
        /// Keys must match Read's exactly. If one side is renamed, that flag's saved value no
        /// longer reaches Read under the key it asks for.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("IsEnabled", this.IsEnabled);
            stream.SerializeBool("IsForPurchase", this.IsForPurchase);
            stream.SerializeBool("IsGame", this.IsGame);
            stream.SerializeBool("IsBiz", this.IsBiz);
            stream.SerializeBool("IgnoreOnPageTurn", this.IgnoreOnPageTurn);
            stream.SerializeBool("IsInBuild", this.IsInBuild);
        }
        
        /// <summary>
        /// Registers both signals as commands; ParameterType typeof(void) matches their
        /// parameterless Execute methods.
        /// </summary>
        protected override void FillCommands(List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("DoTransition", DoTransition) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("LangChange", LangChange) { ParameterType = typeof(void) });
        }

        /// <summary>
        /// Lists all eight properties with the same four false flags. It uses the backing fields
        /// directly, so it reflects what Bind created rather than any override of the *Property
        /// accessors.
        /// </summary>
        protected override void FillProperties(List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            list.Add(new ViewModelPropertyInfo(_TransitionNameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IsEnabledProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_NonVisiblePageProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IsForPurchaseProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IsGameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IsBizProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IgnoreOnPageTurnProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_IsInBuildProperty, false, false, false, false));
        }
    }
    
    /// <summary>
    /// Adds lookup of a scene-select view model on top of the generated tile properties and
    /// commands.
    /// </summary>
    public class TransitionTilesViewModel : TransitionTilesViewModelBase
    {
        /// <summary>
        /// Filled by property injection through the Inject attribute rather than by the
        /// constructor, so it is null until the container has injected this instance.
        /// </summary>
        [uFrame.IOC.Inject]
        public IViewModelManager<SceneSelectScreenViewModel> SceneModelManager { get; set; }
        
        public TransitionTilesViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
        
        /// <summary>
        /// Looks up the manager's first entry on every call and caches nothing. The as-cast yields
        /// null only if that entry is not a SceneSelectScreenViewModel.
        /// </summary>
        public SceneSelectScreenViewModel SceneViewModel
        {
            get
            {
                return SceneModelManager.First() as SceneSelectScreenViewModel;
            }
        }
    }
}
