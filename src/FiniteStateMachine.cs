using UniRx;
using System;
using System.Collections.Generic;
using UnityEngine;

//I kind of hate making many generic types in an FSM but the options are 
//either make an FSM that can only work with an owner that references the base owner,
//requiring a new FSM every time or a Generic that can describe the owner. Having generics
//allows me to re-use the same state machine without having to re-write the code
//over and over again.

/// <summary>
/// The owner is kinda pointless because you could just save it to the object I think.
/// </summary>
public class FiniteStateMachine<T>
{
    /// <summary>
    /// Holds one current state, closes it before entering the next one, and reports each change
    /// through OnChagne.
    /// </summary>
    private T owner;
    private FSMState<T> _state;
    private Subject<FSMState<T>> stateChangeEvent = new Subject<FSMState<T>>();

    public FiniteStateMachine(T owner)
    { 
        this.owner = owner;
    }


    public FSMState<T> State
    {
        get { return _state; }
    }

    public void ChangeState(FSMState<T> state)
    {
        if (_state != null)
        {
            // The old state is closed before owner and machine are set on the new one, so Close
            // still sees its own context.
            _state.Close();
        }
        this._state = state;
        // state must not be null. Owner and machine are set before Init so Init can use them.
        _state.SetOwner(owner);
        _state.SetMachine(this);
        state.Init();

        // Subscribers get the new state only after its Init has run.
        stateChangeEvent.OnNext(state);
    }

    public void ChangeStateFromInput(FSMState<T> state)
    {
        // Needs a current state. Input-driven changes go through only when that state has
        // respondToInput set.
        if (State.respondToInput)
        {
            ChangeState(state);
        }
    }
    
    public void Update()
    {
        // The state's own Update runs before its delayed actions for the same frame. A state must
        // be set before the first Update.
        _state.Update();
        _state.UpdateLife();
    }

    public IObservable<FSMState<T>> OnChagne
    {
        get { return stateChangeEvent; }
    }
}


/// <typeparam name="T">Type of Owner, I originally had just object but they say how casting objects is very slow so yeah.</typeparam>
public abstract class FSMState<T>
{
    /// <summary>
    /// Base for states that run per-frame logic and actions delayed relative to their own lifetime.
    /// </summary>
    protected T owner;
    protected FiniteStateMachine<T> myMachnie;

    //This is all to make the delayed action
    protected float lifeLen = 0;
    protected int actionCount = 0;
    protected List<Tuple<float, Action>> delayed = new List<Tuple<float, Action>>();

    public bool respondToInput = false;

    protected FSMState()
    {

    }

    public void SetOwner(T owner)
    {
        this.owner = owner;
    }

    public void SetMachine(FiniteStateMachine<T> mech)
    {
        myMachnie = mech;
    }

    public void UpdateLife()
    {
        lifeLen += Time.deltaTime;
        //Check the queue of delayed actions to see if its the right time to execute
        if (actionCount != 0)
        {
            // Due actions are collected and removed after the loop, so the list is not changed
            // while it is being walked.
            List<Tuple<float, Action>> tempDelayed = new List<Tuple<float, Action>>();

            // actionCount is fixed before the loop, so delays added by an action that runs here
            // wait at least until the next frame.
            for (int i = 0; i < actionCount; i++)
            {
                // Actions run in insertion order once lifeLen passes their due time. A strict
                // comparison means an action never fires on the exact due time.
                if (delayed[i].Item1 < lifeLen)
                {
                    delayed[i].Item2.Invoke();
                    tempDelayed.Add(delayed[i]);
                }
            }

            foreach (var v in tempDelayed)
            {
                delayed.Remove(v);
            }

            actionCount = delayed.Count;
        }
    }

    public void AddDelay(float time, Action a)
    {
        // Due times are relative to this state's age. AddDelay(1.5) at age 0.5 is due after age
        // 2.0. Re-entering the same state keeps its age and queue.
        Tuple<float, Action> delay = new Tuple<float, Action>(time + lifeLen, a);
        delayed.Add(delay);
        actionCount = delayed.Count;
    }

    /// <summary>
    /// Called after you change states, used to be in the constructor but creating the state in
    /// is not common unless you have a special method they all inherit from
    /// e.g. An IdleState that you inherit from when you wanna create a new idle and you
    /// dont want to add in all of the default stuff every time
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void Update() { }

    public virtual void Close() { }
}
