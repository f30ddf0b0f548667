// Stand-in for uFrame (outside library): controllers, view-model managers and the kernel's MVVM registrations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;

namespace uFrame.MVVM
{
    /// <summary>
    /// Creates and initializes the view models of one type and handles their commands, which reach it
    /// through the event aggregator (OnCommand keeps only the commands of the models it initialized).
    /// </summary>
    public abstract class Controller
    {
        Type _viewModelType;

        [Inject] public IEventAggregator EventAggregator { get; set; }
        [Inject] public UFrameContainer Container { get; set; }

        internal bool IsSetUp { get; set; }

        /// <summary>The exact view-model type this controller makes, taken from CreateEmpty.</summary>
        internal Type ViewModelType
        {
            get
            {
                if (_viewModelType == null)
                {
                    var sample = CreateEmpty();
                    _viewModelType = sample == null ? typeof(void) : sample.GetType();
                }
                return _viewModelType;
            }
        }

        public virtual void Setup()
        {
        }

        public virtual void Initialize(ViewModel viewModel)
        {
            viewModel.Controller = this;
        }

        public virtual ViewModel CreateEmpty()
        {
            return null;
        }

        public ViewModel Create(string identifier)
        {
            var viewModel = CreateEmpty();
            viewModel.Bind();
            Container.Inject(viewModel);
            Initialize(viewModel);
            return viewModel;
        }

        public virtual void DisposingViewModel(ViewModel viewModel)
        {
        }

        public IObservable<TEvent> OnEvent<TEvent>()
        {
            return EventAggregator.GetEvent<TEvent>();
        }

        /// <summary>Commands whose Sender this controller initialized.</summary>
        public IObservable<TCommand> OnCommand<TCommand>() where TCommand : ViewModelCommand
        {
            return new OwnCommands<TCommand>(this);
        }

        public void Publish<TCommand>(Signal<TCommand> signal) where TCommand : ViewModelCommand, new()
        {
            signal.Publish();
        }

        class OwnCommands<TCommand> : IObservable<TCommand> where TCommand : ViewModelCommand
        {
            readonly Controller _owner;
            public OwnCommands(Controller owner) { _owner = owner; }
            public IDisposable Subscribe(IObserver<TCommand> observer)
            {
                return _owner.OnEvent<TCommand>().Subscribe(new ActionObserver<TCommand>(c =>
                {
                    if (c.Sender != null && c.Sender.Controller == _owner) observer.OnNext(c);
                }));
            }
        }
    }

    public static class MVVMKernelExtensions
    {
        public static void RegisterViewModelManager<TViewModel>(this UFrameContainer container, IViewModelManager<TViewModel> manager) where TViewModel : ViewModel
        {
            container.RegisterInstance<IViewModelManager>(manager, typeof(TViewModel).Name.Replace("ViewModel", ""));
            container.RegisterInstance<IViewModelManager<TViewModel>>(manager);
        }

        public static void RegisterController<TController>(this UFrameContainer container, TController controller) where TController : Controller
        {
            container.RegisterInstance<TController>(controller);
        }

        public static void RegisterViewModel<TViewModel>(this UFrameContainer container, TViewModel viewModel, string identifier) where TViewModel : ViewModel
        {
            container.RegisterInstance<TViewModel>(viewModel, identifier);
        }

        public static TViewModel CreateViewModel<TViewModel>(this SystemLoader loader, string identifier) where TViewModel : ViewModel
        {
            return (TViewModel)CreateViewModel(loader.Container, typeof(TViewModel), identifier);
        }

        /// <summary>
        /// Makes a bound, injected view model through the controller of its type (or the container when none
        /// has that type). A given identifier registers it, so other views with that identifier share it.
        /// Its controller initializes it now, or once the kernel has set up the controllers.
        /// </summary>
        public static ViewModel CreateViewModel(this UFrameContainer container, Type viewModelType, string identifier)
        {
            var controller = container.ResolveAll<Controller>().FirstOrDefault(c => c.ViewModelType == viewModelType);
            ViewModel viewModel;
            if (controller != null && controller.IsSetUp)
            {
                viewModel = controller.Create(identifier);
            }
            else
            {
                viewModel = controller != null ? controller.CreateEmpty() : (ViewModel)container.CreateInstance(viewModelType);
                viewModel.Bind();
                container.Inject(viewModel);
                if (controller != null && uFrameKernel.Instance != null)
                    uFrameKernel.Instance.InitializeLater(controller, viewModel);
            }
            if (!string.IsNullOrEmpty(identifier))
                container.RegisterInstance(viewModelType, viewModel, identifier);
            return viewModel;
        }
    }

    public static class ViewExtensions
    {
        public static ViewModel GetViewModel(this ViewBase view)
        {
            return view.ViewModelObject;
        }
    }
}

namespace uFrame.MVVM.Services
{
    /// <summary>The live view models of one type, in the order they were added.</summary>
    public class ViewModelManager<TViewModel> : IViewModelManager<TViewModel> where TViewModel : ViewModel
    {
        readonly List<TViewModel> _viewModels = new List<TViewModel>();

        public void Add(ViewModel viewModel)
        {
            var typed = viewModel as TViewModel;
            if (typed != null && !_viewModels.Contains(typed)) _viewModels.Add(typed);
        }

        public void Remove(ViewModel viewModel)
        {
            var typed = viewModel as TViewModel;
            if (typed != null) _viewModels.Remove(typed);
        }

        public IEnumerator<TViewModel> GetEnumerator() { return _viewModels.ToList().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
