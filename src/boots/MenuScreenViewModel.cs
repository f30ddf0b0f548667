/*
 * Defines the view model shared by all menu screens as observable properties plus three command
 * signals, all created in Bind. Callers reach values through plain accessors such as Name, which
 * read and write the Value of the matching P<T>, so Bind has to run before any accessor, Read or
 * Write. Read and Write save three of the four properties under fixed keys. FillCommands and
 * FillProperties list the signals and properties for the framework, so their entries only hold
 * real objects once Bind has run.
 */
using uFrame.MVVM;
using uFrame.Attributes;
using uFrame.Kernel;
using uFrame.ECS;
using System.Collections.Generic;

namespace boots
{
    /// <summary>
    /// Base view model for every menu screen: its Name, whether it is Shown, the ForwardSelected flag that
    /// page navigation reads, the UIRoot it belongs to, and three signals. The properties and signals exist
    /// only after Bind has run.
    /// </summary>
    public class MenuScreenViewModelBase : ViewModel
    {
        /// <summary>
        /// Backing fields stay null until Bind. The P&lt;T&gt; wrapper properties below hand them
        /// out and let a caller swap them.
        /// </summary>
        P<string> _NameProperty;
        P<bool> _ShownProperty;
        P<bool> _ForwardSelectedProperty;
        P<UIRootViewModel> _UIRootProperty;
        Signal<DoActionCommand> _DoAction;
        Signal<DoHideMenuCommand> _DoHideMenu;
        Signal<ShowMenuCommand> _ShowMenu;

        public MenuScreenViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public virtual P<string> NameProperty
        {
            get { return _NameProperty; }
            set { _NameProperty = value; }
        }

        public virtual P<bool> ShownProperty
        {
            get { return _ShownProperty; }
            set { _ShownProperty = value; }
        }

        public virtual P<bool> ForwardSelectedProperty
        {
            get { return _ForwardSelectedProperty; }
            set { _ForwardSelectedProperty = value; }
        }

        public virtual P<UIRootViewModel> UIRootProperty
        {
            get { return _UIRootProperty; }
            set { _UIRootProperty = value; }
        }

        /// <summary>
        /// Reads through the virtual NameProperty, so before Bind this throws a
        /// NullReferenceException. The other plain accessors behave the same way.
        /// </summary>
        public virtual string Name
        {
            get { return NameProperty.Value; }
            set { NameProperty.Value = value; }
        }

        public virtual bool Shown
        {
            get { return ShownProperty.Value; }
            set { ShownProperty.Value = value; }
        }

        public virtual bool ForwardSelected
        {
            get { return ForwardSelectedProperty.Value; }
            set { ForwardSelectedProperty.Value = value; }
        }

        public virtual UIRootViewModel UIRoot
        {
            get { return UIRootProperty.Value; }
            set { UIRootProperty.Value = value; }
        }

        public virtual Signal<DoActionCommand> DoAction
        {
            get { return _DoAction; }
            set { _DoAction = value; }
        }

        public virtual Signal<DoHideMenuCommand> DoHideMenu
        {
            get { return _DoHideMenu; }
            set { _DoHideMenu = value; }
        }

        public virtual Signal<ShowMenuCommand> ShowMenu
        {
            get { return _ShowMenu; }
            set { _ShowMenu = value; }
        }

        /// <summary>
        /// base.Bind runs first, so the ViewModel layer is set up before these members exist. The
        /// names given to each P&lt;T&gt; are the same strings Read and Write use as keys.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            DoAction = new Signal<DoActionCommand>(this);
            DoHideMenu = new Signal<DoHideMenuCommand>(this);
            ShowMenu = new Signal<ShowMenuCommand>(this);
            _NameProperty = new P<string>(this, "Name");
            _ShownProperty = new P<bool>(this, "Shown");
            _ForwardSelectedProperty = new P<bool>(this, "ForwardSelected");
            _UIRootProperty = new P<UIRootViewModel>(this, "UIRoot");
        }

        /// <summary>
        /// Sends a fresh DoActionCommand with no argument, matching the void parameter type listed
        /// in FillCommands. ExecuteDoHideMenu works the same way for DoHideMenu.
        /// </summary>
        public virtual void ExecuteDoAction()
        {
            DoAction.OnNext(new DoActionCommand());
        }

        public virtual void ExecuteDoHideMenu()
        {
            DoHideMenu.OnNext(new DoHideMenuCommand());
        }

        /// <summary>
        /// Passes the caller's command object straight through. ShowMenu is handled by the UIRoot's
        /// controller, whichever view model sends it.
        /// </summary>
        public virtual void Execute(ShowMenuCommand argument)
        {
            ShowMenu.OnNext(argument);
        }

        /// <summary>
        /// UIRoot is not stored: the controller sets it again when the model is initialized.
        /// </summary>
        public override void Read(ISerializerStream stream)
        {
            // Base state is read first, then the three values. Each assignment goes through the
            // accessors, so Bind must already have run, and the keys must stay equal to those in
            // Write.
            base.Read(stream);
            Name = stream.DeserializeString("Name");
            Shown = stream.DeserializeBool("Shown");
            ForwardSelected = stream.DeserializeBool("ForwardSelected");
        }

        public override void Write(ISerializerStream stream)
        {
            // Writes the same three keys that Read expects, after the base state, so renaming a
            // key on one side only means saved data no longer loads into that property.
            base.Write(stream);
            stream.SerializeString("Name", Name);
            stream.SerializeBool("Shown", Shown);
            stream.SerializeBool("ForwardSelected", ForwardSelected);
        }

        protected override void FillCommands(System.Collections.Generic.List<ViewModelCommandInfo> list)
        {
            // Each entry pairs the command name with its signal object, so this must run after
            // Bind; otherwise the entries hold null signals.
            base.FillCommands(list);
            list.Add(new ViewModelCommandInfo("DoAction", DoAction) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("DoHideMenu", DoHideMenu) { ParameterType = typeof(void) });
            list.Add(new ViewModelCommandInfo("ShowMenu", ShowMenu) { ParameterType = typeof(ShowMenuCommand) });
        }

        protected override void FillProperties(System.Collections.Generic.List<ViewModelPropertyInfo> list)
        {
            base.FillProperties(list);
            // Name, Shown and ForwardSelected are plain values, so every flag is false. The
            // entries refer to the P<T> objects that Bind created.
            list.Add(new ViewModelPropertyInfo(_NameProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_ShownProperty, false, false, false, false));
            list.Add(new ViewModelPropertyInfo(_ForwardSelectedProperty, false, false, false, false));
            // UIRoot holds another view model, so it is marked as an element property.
            list.Add(new ViewModelPropertyInfo(_UIRootProperty, true, false, false, false));
        }
    }

    public class MenuScreenViewModel : MenuScreenViewModelBase
    {
        public MenuScreenViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
