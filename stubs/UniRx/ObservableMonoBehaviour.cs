// Stand-in for UniRx (outside library): ObservableMonoBehaviour, a MonoBehaviour whose messages are virtual and observable.
using System;
using UnityEngine;

namespace UniRx
{
	public class ObservableMonoBehaviour : MonoBehaviour
	{
		Subject<Unit> onEnable;
		Subject<Unit> onDisable;

		public virtual void Awake() { }

		public virtual void Start() { }

		public virtual void OnEnable()
		{
			if (onEnable != null) onEnable.OnNext(Unit.Default);
		}

		public virtual void OnDisable()
		{
			if (onDisable != null) onDisable.OnNext(Unit.Default);
		}

		public virtual void OnDestroy()
		{
			if (onEnable != null) onEnable.OnCompleted();
			if (onDisable != null) onDisable.OnCompleted();
		}

		public IObservable<Unit> OnEnableAsObservable()
		{
			return onEnable ?? (onEnable = new Subject<Unit>());
		}

		public IObservable<Unit> OnDisableAsObservable()
		{
			return onDisable ?? (onDisable = new Subject<Unit>());
		}
	}
}
