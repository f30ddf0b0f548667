// Stand-in for uFrame (outside library): view models, their observable properties, signals and collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using uFrame.Kernel;

namespace uFrame.MVVM
{
    /// <summary>
    /// Holds P properties and Signal commands that a subclass creates in Bind. Disposing it disposes
    /// everything tied to it with DisposeWith.
    /// </summary>
    public abstract class ViewModel : IDisposable
    {
        readonly List<IDisposable> _disposables = new List<IDisposable>();

        protected ViewModel(IEventAggregator aggregator)
        {
            Aggregator = aggregator;
        }

        public IEventAggregator Aggregator { get; set; }

        /// <summary>The controller that initialized this view model; it handles the model's commands.</summary>
        internal Controller Controller { get; set; }

        public virtual void Bind()
        {
        }

        public virtual void Read(ISerializerStream stream)
        {
        }

        public virtual void Write(ISerializerStream stream)
        {
        }

        protected virtual void FillCommands(List<ViewModelCommandInfo> list)
        {
        }

        protected virtual void FillProperties(List<ViewModelPropertyInfo> list)
        {
        }

        public IDisposable AddBinding(IDisposable binding)
        {
            _disposables.Add(binding);
            return binding;
        }

        public virtual void Dispose()
        {
            var all = _disposables.ToArray();
            _disposables.Clear();
            foreach (var d in all) d.Dispose();
        }
    }

    public class ViewModelCommand
    {
        public ViewModel Sender { get; set; }
    }

    public interface IObservableProperty
    {
        IDisposable SubscribeInternal(Action<object> changed);
    }

    /// <summary>An observable value: subscribers hear each change of Value, not the value at subscription.</summary>
    public class P<T> : IObservableProperty, IObservable<T>
    {
        T _value;
        readonly ObserverList<T> _observers = new ObserverList<T>();

        public P(ViewModel owner, string propertyName)
        {
        }

        public T Value
        {
            get { return _value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                _observers.Notify(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) { return _observers.Add(observer); }

        public IDisposable SubscribeInternal(Action<object> changed)
        {
            return _observers.Add(new ActionObserver<T>(v => changed(v)));
        }

        /// <summary>Sets Value from compute now and again whenever one of the properties it depends on changes.</summary>
        public IDisposable ToComputed(Func<T> compute, params IObservableProperty[] dependsOn)
        {
            Value = compute();
            var subscriptions = new List<IDisposable>();
            foreach (var property in dependsOn)
                if (property != null) subscriptions.Add(property.SubscribeInternal(_ => Value = compute()));
            return new ActionDisposable(() => subscriptions.ForEach(s => s.Dispose()));
        }

        public override string ToString() { return Convert.ToString(_value); }
    }

    /// <summary>
    /// A command stream of a view model. OnNext stamps the owner as Sender when none is set, publishes the
    /// command on the aggregator (its controller handles it there), then tells the signal's own subscribers.
    /// </summary>
    public class Signal<TCommand> : IObservable<TCommand>, IObserver<TCommand> where TCommand : ViewModelCommand, new()
    {
        readonly ObserverList<TCommand> _observers = new ObserverList<TCommand>();

        public Signal(ViewModel owner) { Owner = owner; }

        public ViewModel Owner { get; private set; }

        public void OnNext(TCommand command)
        {
            if (command.Sender == null) command.Sender = Owner;
            if (Owner != null && Owner.Aggregator != null) Owner.Aggregator.Publish(command);
            _observers.Notify(command);
        }

        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }

        public void Publish() { OnNext(new TCommand()); }

        public IDisposable Subscribe(IObserver<TCommand> observer) { return _observers.Add(observer); }
    }

    /// <summary>A list property of a view model; dependents hear every change of its contents.</summary>
    public class ModelCollection<T> : ObservableCollection<T>, IObservableProperty
    {
        public ModelCollection(ViewModel owner, string propertyName)
        {
        }

        public IDisposable SubscribeInternal(Action<object> changed)
        {
            NotifyCollectionChangedEventHandler handler = (s, e) => changed(this);
            CollectionChanged += handler;
            return new ActionDisposable(() => CollectionChanged -= handler);
        }
    }

    public class ViewModelPropertyInfo
    {
        public ViewModelPropertyInfo(IObservableProperty property, bool isElementProperty, bool isCollectionProperty, bool isEnum, bool isComputed)
        {
        }
    }

    public class ViewModelCommandInfo
    {
        public ViewModelCommandInfo(string name, object signal)
        {
        }

        public Type ParameterType { get; set; }
    }

    public interface ISerializerStream
    {
        bool DeserializeBool(string name);
        void SerializeBool(string name, bool value);
        float DeserializeFloat(string name);
        void SerializeFloat(string name, float value);
        string DeserializeString(string name);
        void SerializeString(string name, string value);
    }

    public interface IViewModelManager : IEnumerable
    {
        void Add(ViewModel viewModel);
        void Remove(ViewModel viewModel);
    }

    public interface IViewModelManager<TViewModel> : IViewModelManager, IEnumerable<TViewModel> where TViewModel : ViewModel
    {
    }

    public static class ViewModelExtensions
    {
        /// <summary>Disposes the subscription when the view model is disposed.</summary>
        public static IDisposable DisposeWith(this IDisposable disposable, ViewModel viewModel)
        {
            return viewModel.AddBinding(disposable);
        }
    }
}
