using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using boots;
using uFrame.MVVM.Services;





public class GameEvent
{

}

/// <summary>
/// Type-keyed event bus. Handlers are wrapped as untyped delegates so one dictionary can hold every
/// event type.
/// </summary>
public class Events
{
    public delegate void EventDelegate<T>(T e) where T : GameEvent;

    // hold the delegate for an event

    private Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();

    // hold the delegate for a scripts registration, so it can remove it easily

    private Dictionary<Delegate, EventDelegate> delegateLookup = new Dictionary<Delegate, EventDelegate>();

    // Instance

    static Events instanceInternal;

    public static Events instance { get { if (instanceInternal == null) instanceInternal = new Events(); return instanceInternal; } }

    // check if an event deligate for the event existiswithin a module, if not add it to the event
    // then add the handler to for the event

    // for systems new to c#: e becomes T (T) e once its cast as a GameEvent.
    // there is no need to update this script if we want to add more events
    // cast the concreteType as the proper event type and
    //  invoke the underlying del<T>
    private delegate void EventDelegate(GameEvent e);

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        // add to the event handler map
        if (delegateLookup.ContainsKey(del))
            return;

        //the below is why ou cast it to GameEvent

        EventDelegate lookup = (e) => { del((T)e); };
        // The wrapper is kept so RemoveListener can find the exact delegate to take out of the
        // chain.
        delegateLookup[del] = lookup;

        EventDelegate tmpEvt;
        if (delegates.TryGetValue(typeof(T), out tmpEvt))
        {
            delegates[typeof(T)] = tmpEvt += lookup;
        }
        else
        {
            delegates[typeof(T)] = lookup;
        }
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDel;
        if (delegateLookup.TryGetValue(del, out internalDel))
        {
            EventDelegate tmpDel;
            if (delegates.TryGetValue(typeof(T), out tmpDel))
            {
                tmpDel -= internalDel;
                // When the chain becomes empty, the type key is dropped.
                if (tmpDel == null)
                {
                    delegates.Remove(typeof(T));
                }
                else
                {
                    delegates[typeof(T)] = tmpDel; ;
                }
            }

            delegateLookup.Remove(del);
        }
    }

    public void Raise(GameEvent e)
    {

        EventDelegate del;
        // Matches the exact runtime type only, so handlers for a base event type are not called
        // for subclasses.
        if (delegates.TryGetValue(e.GetType(), out del) && del != null)
        {
            del.Invoke(e);
        }
    }
}
