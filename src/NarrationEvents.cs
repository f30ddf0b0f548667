/*
 * Lazily created singleton with one Subject that passes NarrationState values to its current
 * subscribers.
 */
using UnityEngine;
using uFrame.MVVM.Services;
using UniRx;

public class NarrationEvents
{
    static NarrationEvents _inst;
    public Subject<NarrationState> narrationState = new Subject<NarrationState>();

    public static NarrationEvents instance { get { if (_inst == null) _inst = new NarrationEvents(); return _inst; } }
}
