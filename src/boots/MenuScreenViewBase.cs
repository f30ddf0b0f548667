/*
 * Seeds a MenuScreenViewModel from serialized view fields, binds its Shown property to an
 * overridable callback, and pushes menu commands into the model's signals. InitializeViewModel
 * copies the three stored values onto the model after the base setup has run. Bind adds the Shown
 * binding unless _BindShown is off. Every Execute method stamps the command's Sender with this
 * view's model before calling OnNext, so receivers see the model and not whatever the caller put
 * there.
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
    public class MenuScreenViewBase : ViewBase
    {
#region View Model Properties
        /// <summary>
        /// Starting values for Shown, Name and ForwardSelected, all defaulting to false or null;
        /// InitializeViewModel copies them onto each model it initializes.
        /// </summary>
        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _Shown = default(bool);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public string _Name = default(string);

        [UFGroup("View Model Properties")]
        [SerializeField]
        [HideInInspector]
        public bool _ForwardSelected = default(bool);
#endregion
#region Shown
        /// <summary>
        /// Passed to BindProperty as its last argument; FormerlySerializedAs lets scene data stored
        /// under the key _ShownonlyWhenChanged load into this field.
        /// </summary>
        [UFGroup("Shown")]
        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_ShownonlyWhenChanged")]
        [HideInInspector]
        protected bool _ShownOnlyWhenChanged = default(bool);

        /// <summary>
        /// When false, Bind skips the Shown binding, so ShownChanged is never called through it.
        /// </summary>
        [UFToggleGroup("Shown")]
        [HideInInspector]
        public bool _BindShown = true;
#endregion
        public MenuScreenViewBase () : 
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
                return typeof(MenuScreenViewModel);
            }
        }
        
        public MenuScreenViewModel MenuScreen
        {
            get
            {
                // Hard cast: a view model of any other type throws InvalidCastException here, and
                // ViewModelType names the type expected.
                return (MenuScreenViewModel)this.ViewModelObject;
            }
        }
        
        /// <summary>
        /// Base setup runs first, then the three serialized values overwrite whatever the model
        /// held for those properties.
        /// </summary>
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
            var castedViewModel = (MenuScreenViewModel)model;
            castedViewModel.Shown = this._Shown;
            castedViewModel.Name = this._Name;
            castedViewModel.ForwardSelected = this._ForwardSelected;
        }
        
        public override void Bind()
        {
            base.Bind();
            if ((this._BindShown == true))
            {
                ViewBindings.BindProperty(this, this.MenuScreen.ShownProperty, this.ShownChanged, this._ShownOnlyWhenChanged);
            }
        }
        
        /// <summary>
        /// Empty hook that receives each new Shown value through the binding set up in Bind;
        /// override it to react.
        /// </summary>
        public virtual void ShownChanged(bool arg1)
        {
        }
        
        /// <summary>
        /// Parameterless overloads build a fresh command with Sender already set to this view's
        /// model, then push it into the matching signal.
        /// </summary>
        public virtual void ExecuteDoAction()
        {
            MenuScreen.DoAction.OnNext(new DoActionCommand() { Sender = this.MenuScreen });
        }
        
        public virtual void ExecuteDoHideMenu()
        {
            MenuScreen.DoHideMenu.OnNext(new DoHideMenuCommand() { Sender = this.MenuScreen });
        }
        
        /// <summary>
        /// Command overloads overwrite any Sender the caller set, so the signal sees this view's
        /// model as sender.
        /// </summary>
        public virtual void ExecuteDoAction(DoActionCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.DoAction.OnNext(command);
        }
        
        public virtual void ExecuteShowMenu(ShowMenuCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.ShowMenu.OnNext(command);
        }
        
        public virtual void ExecuteDoHideMenu(DoHideMenuCommand command)
        {
            command.Sender = this.MenuScreen;
            this.MenuScreen.DoHideMenu.OnNext(command);
        }
    }
}
