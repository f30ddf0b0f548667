// Stand-in for UniRx (outside library): Observable factories and the operators src/ calls, on the engine's frames and Time.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
	public static class Observable
	{
		/// <summary>An observable whose subscribe function is given.</summary>
		internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
		{
			return new AnonymousObservable<T>(subscribe);
		}

		/// <summary>Emits 0, 1, 2, ... once every engine frame.</summary>
		public static IObservable<long> EveryUpdate()
		{
			return Create<long>(o =>
			{
				var token = new CancellationToken();
				long n = 0;
				MainThreadDispatcher.EveryFrame(token, () => o.OnNext(n++));
				return Disposable.Create(token.Cancel);
			});
		}

		/// <summary>Emits 0, 1, 2, ... each time the period passes on the engine's Time.</summary>
		public static IObservable<long> Interval(TimeSpan period)
		{
			float seconds = (float)period.TotalSeconds;
			return Create<long>(o =>
			{
				var token = new CancellationToken();
				long n = 0;
				float elapsed = 0f;
				MainThreadDispatcher.EveryFrame(token, () =>
				{
					elapsed += Time.deltaTime;
					while (elapsed >= seconds && !token.IsCancellationRequested)
					{
						elapsed -= seconds;
						o.OnNext(n++);
						if (seconds <= 0f) break;
					}
				});
				return Disposable.Create(token.Cancel);
			});
		}

		/// <summary>Runs the coroutine for each subscriber; disposing the subscription cancels its token.</summary>
		public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
		{
			return Create<T>(o =>
			{
				var token = new CancellationToken();
				MainThreadDispatcher.StartCoroutine(coroutine(o, token));
				return Disposable.Create(token.Cancel);
			});
		}

		// ---- Subscribe overloads ----

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, null, null));
		}

		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
		{
			return source.Subscribe(new AnonymousObserver<T>(onNext, onError, null));
		}

		// ---- Operators ----

		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Create<T>(o => source.Subscribe(new AnonymousObserver<T>(
				x => { if (predicate(x)) o.OnNext(x); }, o.OnError, o.OnCompleted)));
		}

		public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector)
		{
			return Create<R>(o => source.Subscribe(new AnonymousObserver<T>(
				x => o.OnNext(selector(x)), o.OnError, o.OnCompleted)));
		}

		/// <summary>Drops values while the predicate holds, then passes every value on.</summary>
		public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
		{
			return Create<T>(o =>
			{
				bool open = false;
				return source.Subscribe(new AnonymousObserver<T>(x =>
				{
					if (!open && !predicate(x)) open = true;
					if (open) o.OnNext(x);
				}, o.OnError, o.OnCompleted));
			});
		}

		/// <summary>Passes each value and the completion on after the delay has passed on the engine's Time.</summary>
		public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
		{
			float seconds = (float)dueTime.TotalSeconds;
			return Create<T>(o =>
			{
				var token = new CancellationToken();
				var sub = source.Subscribe(new AnonymousObserver<T>(
					x => MainThreadDispatcher.After(seconds, token, () => o.OnNext(x)),
					o.OnError,
					() => MainThreadDispatcher.After(seconds, token, o.OnCompleted)));
				return Disposable.Create(() => { token.Cancel(); sub.Dispose(); });
			});
		}

		class AnonymousObservable<T> : IObservable<T>
		{
			readonly Func<IObserver<T>, IDisposable> subscribe;
			public AnonymousObservable(Func<IObserver<T>, IDisposable> s) { subscribe = s; }
			public IDisposable Subscribe(IObserver<T> observer) { return subscribe(observer) ?? Disposable.Empty; }
		}
	}

	/// <summary>An observer made of actions; without an error action an error is thrown on.</summary>
	internal class AnonymousObserver<T> : IObserver<T>
	{
		readonly Action<T> onNext;
		readonly Action<Exception> onError;
		readonly Action onCompleted;

		public AnonymousObserver(Action<T> next, Action<Exception> error, Action completed)
		{
			onNext = next; onError = error; onCompleted = completed;
		}

		public void OnNext(T value) { if (onNext != null) onNext(value); }

		public void OnError(Exception error)
		{
			if (onError == null) throw error;
			onError(error);
		}

		public void OnCompleted() { if (onCompleted != null) onCompleted(); }
	}
}
