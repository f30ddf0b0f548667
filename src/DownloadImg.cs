/*
 * Wraps a WWW download as a UniRx observable that emits one decoded Texture2D and then completes,
 * or emits an error; each subscription starts its own coroutine and download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

public class DownloadImg
{
    public static IObservable<Texture2D> GetWWW(string url)
    {
        return Observable.FromCoroutine<Texture2D>((observer, cancellationToken) => GetWWWCore(url, observer, cancellationToken));
    }

    static IEnumerator GetWWWCore(string url, IObserver<Texture2D> observer, CancellationToken cancellationToken)
    {
        var www = new WWW(url);
        // Polls once per frame; disposing the subscription cancels the token and ends the wait
        // without sending any notification.
        while (!www.isDone && !cancellationToken.IsCancellationRequested)
        {
            yield return null;
        }

        if (cancellationToken.IsCancellationRequested) yield break;

        if (www.error != null)
        {
            observer.OnError(new Exception(www.error));
        }
        else
        {
            var tex = new Texture2D(4, 4, TextureFormat.RGB24, false);
            www.LoadImageIntoTexture(tex);
            observer.OnNext(tex);
            observer.OnCompleted();
        }
    }
}
