/*
 * Holds the root UI state as two observable booleans (menu open and page started) and exposes
 * three command signals for showing, hiding and click-showing the menu. Bind creates every signal
 * and property holder, so the accessors, the Execute methods, Read and the two Fill methods all
 * depend on Bind having run first. Read and Write persist both booleans under fixed string keys.
 * FillCommands and FillProperties list the same members for the framework.
 */
using uFrame.MVVM;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.ECS;
using System.Collections.Generic;

namespace boots
{
    public class UIRootViewModelBase : ViewModel
    {
        /// <summary>
        /// These holders stay null until Bind creates them, so reading MenuOpen or PageStarted
        /// before Bind fails with a null reference.
        /// </summary>
        P<bool> _MenuOpenProperty;
        P<bool> _PageStartedProperty;
        
        public UIRootViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }
        
        public virtual P<bool> MenuOpenProperty
        {
            get { return _MenuOpenProperty; }
            set { _MenuOpenProperty = value; }
        }
        
        public virtual P<bool> PageStartedProperty
        {
            get { return _PageStartedProperty; }
            set { _PageStartedProperty = value; }
        }
        
        /// <summary>
        /// A plain bool over MenuOpenProperty with no separate field, so the bool and the
        /// observable's Value never disagree.
        /// </summary>
        public virtual bool MenuOpen
        {
            get { return MenuOpenProperty.Value; }
            set { MenuOpenProperty.Value = value; }
        }
        
        public virtual bool PageStarted
        {
            get { return PageStartedProperty.Value; }
            set { PageStartedProperty.Value = value; }
        }
        
        /// <summary>
        /// Like the property holders, these signal fields are assigned only in Bind.
        /// </summary>
        Signal<ShowMenuCommand> _ShowMenu;
        
        Signal<HideMenuCommand> _HideMenu;
        
        Signal<ClickShowMenuCommand> _ClickShowMenu;
        
        public virtual Signal<ShowMenuCommand> ShowMenu
        {
            get
            {
                return _ShowMenu;
            }
            set
            {
                _ShowMenu = value;
            }
        }
        
        public virtual Signal<HideMenuCommand> HideMenu
        {
            get
            {
                return _HideMenu;
            }
            set
            {
                _HideMenu = value;
            }
        }
        
        public virtual Signal<ClickShowMenuCommand> ClickShowMenu
        {
            get
            {
                return _ClickShowMenu;
            }
            set
            {
                _ClickShowMenu = value;
            }
        }
        
        /// <summary>
        /// The base binds first, then each signal and property holder is created with this view
        /// model as its owner.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            ShowMenu = new Signal<ShowMenuCommand>(this);
            HideMenu = new Signal<HideMenuCommand>(this);
            ClickShowMenu = new Signal<ClickShowMenuCommand>(this);
            _MenuOpenProperty = new P<bool>(this, "MenuOpen");
            _PageStartedProperty = new P<bool>(this, "PageStarted");
        }
        /// <summary>
        /// Sends a new HideMenuCommand with no fields set through the HideMenu signal.
        /// </summary>
        public virtual void ExecuteHideMenu()
        {
            
            HideMenu.OnNext(new HideMenuCommand()
            {
            });
        }
        /// <summary>
        /// Wraps the raw string in a command. For example, ExecuteClickShowMenu("home") emits a
        /// ClickShowMenuCommand whose Argument is "home".
        /// </summary>
        public virtual void ExecuteClickShowMenu(string argument)
        {
            
            ClickShowMenu.OnNext(new ClickShowMenuCommand()
            {
                Argument = argument
            });
        }
        /// <summary>
        /// Unlike the other two Execute methods, this one takes a command the caller has already
        /// built and forwards it unchanged.
        /// </summary>
        public virtual void Execute(ShowMenuCommand argument)
        {
            ShowMenu.OnNext(argument);
        }
        /// <summary>
        /// The keys must match the ones Write uses. The values are assigned through MenuOpen and
        /// PageStarted, which need the holders that Bind creates.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            base.Read(stream);
            MenuOpen = stream.DeserializeBool("MenuOpen");
            PageStarted = stream.DeserializeBool("PageStarted");
        }
        
        /// <summary>
        /// Base state is written first, in the same order that Read consumes it.
        /// </summary>
        public override void Write(ISerializerStream stream)
        {
            base.Write(stream);
            stream.SerializeBool("MenuOpen", MenuOpen);
            stream.SerializeBool("PageStarted", PageStarted);
        }
        /// <summary>
        /// ParameterType records what each command carries: a full ShowMenuCommand, nothing for
        /// HideMenu, and a string for ClickShowMenu, matching the Execute methods.
        /// </summary>
        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            base.FillCommands(list);
            list.Add( new ViewModelCommandInfo("ShowMenu", ShowMenu){
                ParameterType = typeof(ShowMenuCommand),

            } );
            list.Add( new ViewModelCommandInfo("HideMenu", HideMenu){
                ParameterType = typeof(void),

            } );
            list.Add( new ViewModelCommandInfo("ClickShowMenu", ClickShowMenu){
                ParameterType = typeof(string),

            } );
        }
        /// <summary>
        /// Passes the backing holders directly, so this relies on Bind having created them.
        /// </summary>
        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            
            list.Add(new ViewModelPropertyInfo (_MenuOpenProperty, false, false, false, false) );
            
            list.Add(new ViewModelPropertyInfo (_PageStartedProperty, false, false, false, false) );
        }
    }
}
