// Stand-in for UniRx (outside library): Unit, Subject<T> and BehaviorSubject<T>, only the members src/ calls.
using System;
using System.Collections.Generic;

namespace UniRx
{
	/// <summary>The value of a signal that carries nothing.</summary>
	[Serializable]
	public struct Unit : IEquatable<Unit>
	{
		public static readonly Unit Default = new Unit();
		public bool Equals(Unit other) { return true; }
		public override bool Equals(object obj) { return obj is Unit; }
		public override int GetHashCode() { return 0; }
		public override string ToString() { return "()"; }
	}

	/// <summary>Hands every value it is given to all current observers, until it completes or fails.</summary>
	public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
	{
		readonly List<IObserver<T>> observers = new List<IObserver<T>>();
		bool stopped;
		Exception error;

		public virtual void OnNext(T value)
		{
			if (stopped) return;
			foreach (var o in observers.ToArray()) o.OnNext(value);
		}

		public void OnError(Exception e)
		{
			if (stopped) return;
			stopped = true;
			error = e;
			var all = observers.ToArray();
			observers.Clear();
			foreach (var o in all) o.OnError(e);
		}

		public void OnCompleted()
		{
			if (stopped) return;
			stopped = true;
			var all = observers.ToArray();
			observers.Clear();
			foreach (var o in all) o.OnCompleted();
		}

		public virtual IDisposable Subscribe(IObserver<T> observer)
		{
			if (stopped)
			{
				if (error != null) observer.OnError(error); else observer.OnCompleted();
				return Disposable.Empty;
			}
			observers.Add(observer);
			return Disposable.Create(() => observers.Remove(observer));
		}

		public void Dispose()
		{
			stopped = true;
			observers.Clear();
		}
	}

	/// <summary>A subject that keeps its latest value and gives it to each new observer at once.</summary>
	public class BehaviorSubject<T> : Subject<T>
	{
		T value;

		public BehaviorSubject(T defaultValue) { value = defaultValue; }

		public T Value { get { return value; } }

		public override void OnNext(T v)
		{
			value = v;
			base.OnNext(v);
		}

		public override IDisposable Subscribe(IObserver<T> observer)
		{
			var sub = base.Subscribe(observer);
			if (sub != Disposable.Empty) observer.OnNext(value);
			return sub;
		}
	}
}
