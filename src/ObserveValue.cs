using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Watches the value a getter returns. Check compares it with the last value seen (first read at
/// construction) and publishes it through OnChange when it differs. EveryFrame checks on every
/// frame until disposed.
/// </summary>
public class ObserveValue<T> : IDisposable
{
    Func<T> getter;
    T last;
    Subject<T> onChange = new Subject<T>();
    IDisposable everyFrame;

    public ObserveValue(Func<T> getter)
    {
        this.getter = getter;
        last = getter();
    }

    public IObservable<T> OnChange { get { return onChange; } }

    public void Check()
    {
        T now = getter();
        if (EqualityComparer<T>.Default.Equals(now, last))
            return;
        last = now;
        onChange.OnNext(now);
    }

    public void EveryFrame()
    {
        if (everyFrame == null)
            everyFrame = Observable.EveryUpdate().Subscribe(_ => Check());
    }

    public void Dispose()
    {
        if (everyFrame != null)
            everyFrame.Dispose();
        onChange.OnCompleted();
    }
}
