// Stand-in for uFrame (outside library): the view component that binds a view model once the kernel is loaded.
using System;
using System.Collections.Generic;
using UnityEngine;
using uFrame.Kernel;

namespace uFrame.MVVM
{
    /// <summary>
    /// On Start (after the kernel has loaded) it takes its ViewModelObject: one already set, else the one
    /// registered under its identifier, else a new one made through the controller, which InitializeViewModel
    /// then seeds from the inspector fields. Then Bind runs. Destroying the view ends its bindings and
    /// disposes a view model it made.
    /// </summary>
    public abstract class ViewBase : MonoBehaviour
    {
        public string _Identifier;
        readonly List<IDisposable> _bindings = new List<IDisposable>();
        bool _madeViewModel;

        public ViewModel ViewModelObject { get; set; }

        public bool IsBound { get; private set; }

        public virtual Type ViewModelType
        {
            get { return typeof(ViewModel); }
        }

        public virtual string DefaultIdentifier
        {
            get { return null; }
        }

        public string Identifier
        {
            get { return string.IsNullOrEmpty(_Identifier) ? DefaultIdentifier : _Identifier; }
        }

        protected virtual void InitializeViewModel(ViewModel model)
        {
        }

        public virtual void Bind()
        {
        }

        public virtual void Update()
        {
        }

        public IDisposable AddBinding(IDisposable binding)
        {
            _bindings.Add(binding);
            return binding;
        }

        public void ExecuteCommand<TCommand>(Signal<TCommand> signal, TCommand command) where TCommand : ViewModelCommand, new()
        {
            command.Sender = ViewModelObject;
            signal.OnNext(command);
        }

        protected virtual void Start()
        {
            uFrameKernel.WhenLoaded(SetupView);
        }

        void SetupView()
        {
            if (this == null || IsBound) return;
            if (ViewModelObject == null)
            {
                var container = uFrameKernel.Instance.Container;
                var id = Identifier;
                if (!string.IsNullOrEmpty(id))
                    ViewModelObject = container.Resolve(ViewModelType, id) as ViewModel;
                if (ViewModelObject == null)
                {
                    ViewModelObject = container.CreateViewModel(ViewModelType, id);
                    _madeViewModel = true;
                    InitializeViewModel(ViewModelObject);
                }
            }
            Bind();
            IsBound = true;
        }

        protected virtual void OnDestroy()
        {
            var bindings = _bindings.ToArray();
            _bindings.Clear();
            foreach (var binding in bindings) binding.Dispose();
            if (_madeViewModel && ViewModelObject != null)
            {
                if (ViewModelObject.Controller != null) ViewModelObject.Controller.DisposingViewModel(ViewModelObject);
                ViewModelObject.Dispose();
            }
        }
    }
}
