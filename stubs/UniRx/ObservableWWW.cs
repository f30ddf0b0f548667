// Stand-in for UniRx (outside library): ObservableWWW.Get, handing on to the engine's WWW.
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
	public static class ObservableWWW
	{
		/// <summary>Fetches the url once per subscriber: the body's text and completion, or an error with WWW's error text.</summary>
		public static IObservable<string> Get(string url)
		{
			return Observable.FromCoroutine<string>((observer, token) => Fetch(url, observer, token));
		}

		static IEnumerator Fetch(string url, IObserver<string> observer, CancellationToken token)
		{
			using (var www = new WWW(url))
			{
				while (!www.isDone)
				{
					if (token.IsCancellationRequested) yield break;
					yield return null;
				}
				if (token.IsCancellationRequested) yield break;
				if (www.error != null) { observer.OnError(new Exception(www.error)); yield break; }
				observer.OnNext(www.text);
				observer.OnCompleted();
			}
		}
	}
}
