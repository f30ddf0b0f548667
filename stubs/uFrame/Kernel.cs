// Stand-in for uFrame (outside library): the kernel, its event aggregator, system loaders, services and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using uFrame.IOC;
using uFrame.MVVM;

namespace uFrame.Kernel
{
    public interface IEventAggregator
    {
        IObservable<TEvent> GetEvent<TEvent>();
        void Publish(object evt);
    }

    /// <summary>Delivers each published object to every subscriber whose event type it is an instance of.</summary>
    public class EventAggregator : IEventAggregator
    {
        readonly ObserverList<object> _all = new ObserverList<object>();

        public IObservable<TEvent> GetEvent<TEvent>() { return new Stream<TEvent>(this); }

        public void Publish(object evt)
        {
            if (evt != null) _all.Notify(evt);
        }

        class Stream<TEvent> : IObservable<TEvent>
        {
            readonly EventAggregator _owner;
            public Stream(EventAggregator owner) { _owner = owner; }
            public IDisposable Subscribe(IObserver<TEvent> observer)
            {
                return _owner._all.Add(new ActionObserver<object>(e => { if (e is TEvent) observer.OnNext((TEvent)e); }));
            }
        }
    }

    public class KernelLoadedEvent
    {
    }

    public class GameReadyEvent
    {
    }

    /// <summary>
    /// Boots on Start: runs Load on the SystemLoaders among its children, injects everything registered,
    /// sets up the controllers and the services, initializes the view models made while loading, calls the
    /// services' Loaded, publishes KernelLoadedEvent (views bind then) and, at the end of that frame,
    /// GameReadyEvent.
    /// </summary>
    public class uFrameKernel : MonoBehaviour
    {
        static uFrameKernel _instance;
        static readonly List<Action> _waitingForAnyKernel = new List<Action>();
        UFrameContainer _container;
        EventAggregator _eventAggregator;
        bool _loaded;
        readonly List<Action> _whenLoaded = new List<Action>();
        readonly List<KeyValuePair<Controller, ViewModel>> _pendingInitialize = new List<KeyValuePair<Controller, ViewModel>>();

        static uFrameKernel()
        {
            EngineHost.OnReset += () => { _instance = null; _waitingForAnyKernel.Clear(); };
        }

        public static uFrameKernel Instance { get { return _instance; } }

        public static bool IsKernelLoaded { get { return _instance != null && _instance._loaded; } }

        public IEventAggregator EventAggregator
        {
            get
            {
                if (_eventAggregator == null) _eventAggregator = new EventAggregator();
                return _eventAggregator;
            }
        }

        public UFrameContainer Container
        {
            get
            {
                if (_container == null)
                {
                    _container = new UFrameContainer();
                    _container.RegisterInstance<UFrameContainer>(_container);
                    _container.RegisterInstance<IEventAggregator>(EventAggregator);
                    _container.RegisterInstance<uFrameKernel>(this);
                }
                return _container;
            }
        }

        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }

        public void Publish(object evt) { EventAggregator.Publish(evt); }

        protected virtual void Awake()
        {
            _instance = this;
            _whenLoaded.AddRange(_waitingForAnyKernel);
            _waitingForAnyKernel.Clear();
        }

        protected virtual void Start()
        {
            StartCoroutine(Startup());
        }

        IEnumerator Startup()
        {
            foreach (var loader in GetComponentsInChildren<SystemLoader>())
            {
                loader.Container = Container;
                loader.Load();
                Container.RegisterInstance(loader.GetType(), loader);
            }
            var services = GetComponentsInChildren<SystemServiceMonoBehavior>();
            foreach (var service in services)
                Container.RegisterInstance(service.GetType(), service);
            Container.InjectAll();
            foreach (var controller in Container.ResolveAll<Controller>())
            {
                controller.Setup();
                controller.IsSetUp = true;
            }
            foreach (var service in services)
                service.Setup();
            foreach (var pending in _pendingInitialize)
                pending.Key.Initialize(pending.Value);
            _pendingInitialize.Clear();
            foreach (var service in services)
                service.Loaded();
            _loaded = true;
            Publish(new KernelLoadedEvent());
            var waiting = _whenLoaded.ToArray();
            _whenLoaded.Clear();
            foreach (var action in waiting)
                action();
            yield return new WaitForEndOfFrame();
            Publish(new GameReadyEvent());
        }

        /// <summary>Runs the action once a kernel has loaded: now if one has, else when it does.</summary>
        internal static void WhenLoaded(Action action)
        {
            if (IsKernelLoaded) action();
            else if (_instance != null) _instance._whenLoaded.Add(action);
            else _waitingForAnyKernel.Add(action);
        }

        /// <summary>A view model made before the controllers are set up is initialized once they are.</summary>
        internal void InitializeLater(Controller controller, ViewModel viewModel)
        {
            _pendingInitialize.Add(new KeyValuePair<Controller, ViewModel>(controller, viewModel));
        }
    }

    public class SystemLoader : MonoBehaviour
    {
        public UFrameContainer Container { get; set; }

        public virtual void Load()
        {
        }
    }

    public class SystemServiceMonoBehavior : MonoBehaviour
    {
        public virtual void Setup()
        {
        }

        public virtual void Loaded()
        {
        }
    }

    public class Scene : MonoBehaviour
    {
        public object _SettingsObject;

        public virtual string DefaultKernelScene
        {
            get { return null; }
        }
    }

    public class SceneSettings<TScene> where TScene : Scene
    {
    }
}
