// Stand-in for uFrame (outside library): Invert.StateMachine, the state machines that view models hold.
using System;
using System.Collections.Generic;
using uFrame.MVVM;

namespace Invert.StateMachine
{
    /// <summary>
    /// A property whose Value is the current State. Compose lists the states and transitions; a trigger
    /// fired while the current state binds it moves along that state's transition.
    /// </summary>
    public class StateMachine : P<State>
    {
        readonly List<State> _states = new List<State>();
        readonly List<StateTransition> _transitions = new List<StateTransition>();

        public StateMachine(ViewModel owner, string propertyName) : base(owner, propertyName)
        {
            Compose(_states);
            Value = StartState;
        }

        public virtual State StartState
        {
            get { return null; }
        }

        public State CurrentState
        {
            get { return Value; }
        }

        public List<StateTransition> Transitions
        {
            get { return _transitions; }
        }

        public virtual void Compose(List<State> states)
        {
        }

        public void SetState(string stateName)
        {
            var state = _states.Find(s => s.Name == stateName);
            if (state != null) Value = state;
        }

        /// <summary>Moves to the transition's target, but only from its source state.</summary>
        public void Transition(StateTransition transition)
        {
            if (transition != null && Value == transition.From) Value = transition.To;
        }

        internal void Trigger(StateMachineTrigger trigger)
        {
            if (CurrentState != null) CurrentState.Trigger(trigger);
        }
    }

    public abstract class State
    {
        readonly List<KeyValuePair<StateMachineTrigger, StateTransition>> _triggers = new List<KeyValuePair<StateMachineTrigger, StateTransition>>();

        public abstract string Name { get; }

        public StateMachine StateMachine { get; set; }

        public void AddTrigger(StateMachineTrigger trigger, StateTransition transition)
        {
            _triggers.Add(new KeyValuePair<StateMachineTrigger, StateTransition>(trigger, transition));
        }

        public void Transition(StateTransition transition)
        {
            StateMachine.Transition(transition);
        }

        internal void Trigger(StateMachineTrigger trigger)
        {
            foreach (var pair in _triggers)
            {
                if (pair.Key != trigger) continue;
                Transition(pair.Value);
                return;
            }
        }

        public override string ToString() { return Name; }
    }

    public class StateTransition
    {
        /// <summary>
        /// This stub drops the name argument, so a transition carries no name, while uFrame's
        /// StateTransition keeps it as its Name.
        /// </summary>
        public StateTransition(string name, State from, State to)
        {
            From = from;
            To = to;
        }

        public State From { get; private set; }
        public State To { get; private set; }
    }

    /// <summary>OnNext(true) fires the trigger; a computer fires it whenever its value turns true.</summary>
    public class StateMachineTrigger : IObserver<bool>
    {
        /// <summary>
        /// This stub drops the name argument, so a trigger carries no name, while uFrame's
        /// StateMachineTrigger keeps it as its Name.
        /// </summary>
        public StateMachineTrigger(StateMachine stateMachine, string name)
        {
            StateMachine = stateMachine;
        }

        public StateMachine StateMachine { get; private set; }

        public void OnNext(bool value)
        {
            if (value) StateMachine.Trigger(this);
        }

        public void OnError(Exception error) { throw error; }
        public void OnCompleted() { }

        public void AddComputer(P<bool> computer)
        {
            computer.Subscribe(this);
            OnNext(computer.Value);
        }
    }
}
