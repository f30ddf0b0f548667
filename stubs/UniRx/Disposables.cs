// Stand-in for UniRx (outside library): Disposable, CompositeDisposable, CancellationToken and AddTo, only what src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
	public static class Disposable
	{
		/// <summary>A disposable that does nothing.</summary>
		public static readonly IDisposable Empty = new ActionDisposable(null);

		/// <summary>Runs the action the first time it is disposed.</summary>
		public static IDisposable Create(Action onDispose) { return new ActionDisposable(onDispose); }

		class ActionDisposable : IDisposable
		{
			Action action;
			public ActionDisposable(Action a) { action = a; }
			public void Dispose()
			{
				var a = action;
				action = null;
				if (a != null) a();
			}
		}
	}

	/// <summary>Disposes everything added to it together; anything added after that is disposed at once.</summary>
	public class CompositeDisposable : IDisposable
	{
		readonly List<IDisposable> items = new List<IDisposable>();
		bool disposed;

		public void Add(IDisposable item)
		{
			if (item == null) return;
			if (disposed) item.Dispose(); else items.Add(item);
		}

		public void Clear()
		{
			var all = items.ToArray();
			items.Clear();
			foreach (var d in all) d.Dispose();
		}

		public void Dispose()
		{
			if (disposed) return;
			disposed = true;
			Clear();
		}
	}

	/// <summary>Tells a running coroutine that its subscriber has gone.</summary>
	public class CancellationToken
	{
		public bool IsCancellationRequested { get; private set; }
		internal void Cancel() { IsCancellationRequested = true; }
	}

	public static class DisposableExtensions
	{
		public static T AddTo<T>(this T disposable, CompositeDisposable container) where T : IDisposable
		{
			container.Add(disposable);
			return disposable;
		}

		/// <summary>Disposes the subscription when the GameObject is destroyed.</summary>
		public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
		{
			if (gameObject == null) { disposable.Dispose(); return disposable; }
			var trigger = gameObject.GetComponent<DisposeOnDestroy>();
			if (trigger == null) trigger = gameObject.AddComponent<DisposeOnDestroy>();
			trigger.bag.Add(disposable);
			return disposable;
		}
	}

	/// <summary>Added on demand by AddTo(GameObject): disposes what it holds when its GameObject is destroyed.</summary>
	public class DisposeOnDestroy : MonoBehaviour
	{
		internal readonly CompositeDisposable bag = new CompositeDisposable();
		void OnDestroy() { bag.Dispose(); }
	}
}
