using UnityEngine;
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Registers its Element under the GameObject's name while enabled, so others can find it by name.
/// </summary>
public class RegisterElement : ObservableMonoBehaviour
{
    // local refrences
    Element localElement;

    //Static memebers
    static Dictionary<string, Element> _regs = new Dictionary<string, Element>();

    static Dictionary<string, List<System.Action<Element>>> _heldEvt = new Dictionary<string, List<Action<Element>>>();

    string  name;

    Action  unReg;




    public override void Awake()
    {
        if (localElement == null)
            localElement = gameObject.GetComponent<Element>();

        // Enabling registers and disabling unregisters, so lookups only find active objects.
        OnEnableAsObservable().Subscribe(x => { Register(); });
        OnDisableAsObservable().Subscribe(x => { UnRegister(); });

        base.Awake();

    }

    /// <summary>
    /// Register an element for use.
    /// </summary>
    void Register()
    {
        name = gameObject.name;

        //add it to the dict
        if (_regs.ContainsKey(name))
        {
            // A clone with a taken name is ignored, while a non-clone replaces the existing entry.
            if (localElement.isCloned())
            {
                Debug.LogError("Name " + name + " Is Taken and request is cloned. ignoring");
                return;
            }
            Debug.LogError("Name " + name + " Is Taken. overwriting");
        }

        _regs[name] = localElement;

        // assume events are in _heldEvt

        RunSub();

        // get the unregiseter operations
        unReg = () => { Element cur; if (_regs.TryGetValue(name, out cur) && cur == localElement) _regs.Remove(name); unReg = null; };
    }

    void UnRegister()
    {
        if (unReg != null)
            unReg();
    }

    /// <summary>
    /// Delivers callbacks that were queued before this name registered, then clears them so each
    /// one runs once.
    /// </summary>
    void RunSub()
    {
        name = gameObject.name;
        if (_heldEvt.ContainsKey(name))
        {
            foreach (var evt in _heldEvt[name])
            {
                evt(_regs[name]);
            } 
            _heldEvt.Remove(name);
        }
    }
    public override void OnDestroy()
    {
        UnRegister();
    }

    /// <summary>
    /// Get an Element By Its Key.
    /// </summary>
    public static Element Get(string key)
    {
        // Throws if the key is not registered. RegEvt waits for registration instead.
        return _regs[key];
    }

    /// <summary>
    /// Runs the callback now if the key is registered, otherwise queues it. Disposing only removes
    /// a still-queued callback.
    /// </summary>
    public static IDisposable  RegEvt(string key, Action<Element> evt)
    {
        if (_regs.ContainsKey(key))
        {
            evt(_regs[key]);
            return Disposable.Empty;
        }
        else
        {
            if(!_heldEvt.ContainsKey(key))
                _heldEvt.Add(key, new List<Action<Element>>());
            // if for some reason this is nessacary in more cases then we should keep track of the other event handlers this wont depend on toggeling of the script
            _heldEvt[key].Add(evt);
            return Disposable.Create(() =>
            {
                if (_heldEvt.ContainsKey(key))
                    _heldEvt[key].Remove(evt);
            });
        }
    }

}
