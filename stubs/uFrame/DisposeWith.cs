// Stand-in for uFrame (outside library): only the DisposeWith(GameObject) extension that src/ calls.
using System;
using UniRx;
using UnityEngine;

namespace uFrame.MVVM.Bindings
{
	public static class DisposeWithGameObjectExtension
	{
		/// <summary>Disposes the subscription when the GameObject is destroyed.</summary>
		public static IDisposable DisposeWith(this IDisposable disposable, GameObject gameObject)
		{
			return disposable.AddTo(gameObject);
		}
	}
}
