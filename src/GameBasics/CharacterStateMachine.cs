/*
 * Runs a named-state machine for a character, driven by string events. A "GoTo" event carrying a
 * state name switches state, raising "<name>Closed" for the old state and "On<name>" for the new
 * one. A state can end on a timer or when its Sequence finishes, which raises "<name>Ended";
 * ending only marks the state and does not move to another one. With enforceReactions set, only
 * names listed in the current state's reactions are accepted.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    public class CharacterBetaStateMachine : MonoBehaviour
    {
        #region Inspector Variables
        public CharacterBetaState defaultState;
        /// <summary>
        /// Starts null, so the first ChangeState skips both closing and the reactions check.
        /// </summary>
        CharacterBetaState currentState;

        public List<CharacterBetaState> states = new List<CharacterBetaState>();

        public bool enforceReactions;

        #endregion

        /// <summary>
        /// Counts down from the state's time and is reset by every InitState.
        /// </summary>
        float stateTimer = 0;

        #region Unity Methods
        // Use this for initialization
        public void OnEnable()
        {
            StringEvents.instance.AddListener("GoTo", ChangeState);

            // Entered on every enable, not just the first, so its "On" event is raised again each
            // time.
            if (defaultState != null)
                ChangeState(defaultState);
        }

        public void OnDisable()
        {
            StringEvents.instance.RemoveListener("GoTo", ChangeState);
        }

        #endregion

        void ChangeState(object args)
        {
            // Event arguments that are not strings are ignored.
            var arg = args as string;
            if (arg != null)
                ChangeState(arg);
        }

        void ChangeState(string newState)
        {
            if (enforceReactions && currentState != null)
            {
                if (!currentState.reactions.Contains(newState))
                    return;
            }

            // Every state whose baseName matches is entered in turn, so with duplicate names the
            // last one ends up current.
            foreach (var v in states)
            {
                if (v.baseName == newState)
                    ChangeState(v);
            }
        }



        void ChangeState(CharacterBetaState newCurrentState)
        {
            if (currentState != null)
                CloseState(currentState);

            currentState = newCurrentState;

            InitState(newCurrentState);

        }

        void CloseState(CharacterBetaState state)
        {
            StringEvents.instance.Raise(state.baseName + "Closed");
            // Unity's object truth test, false for an unassigned or destroyed Sequence.
            if (state.sequenceToPlay)
                state.sequenceToPlay.Stop();

            if (state.endOnSequenceEnded)
                state.sequenceToPlay.OnSequenceEnded -= OnCurrentSequenceEnded;
        }

        void InitState(CharacterBetaState state)
        {
            StringEvents.instance.Raise("On" + state.baseName);

            if (state.sequenceToPlay)
                state.sequenceToPlay.Play();


            // Subscribed here and unsubscribed in CloseState under the same flag, so the handler
            // tracks only the current state's sequence.
            if (state.endOnSequenceEnded)
                state.sequenceToPlay.OnSequenceEnded += OnCurrentSequenceEnded;

            state.Init(this);
            // Cleared on each entry so a re-entered state can end again.
            state.ended = false;
            stateTimer = state.time;
        }

        void OnCurrentSequenceEnded()
        {
            EndCurrentState();
        }

        void Update()
        {
            //End the state after a certain period of time
            if (currentState != null && currentState.endAfterTime && !currentState.ended)
            {
                stateTimer -= Time.deltaTime;
                if (stateTimer <= 0)
                    EndCurrentState();
            }
        }

        void EndCurrentState()
        {
            StringEvents.instance.Raise(currentState.baseName + "Ended");
            currentState.ended = true;
        }

        #region Editor

        //Allows you to ask for the state if it doesnt exist, it will make one
        public CharacterBetaState Ensure(string baseName)
        {
            CharacterBetaState f = null;
            foreach (var v in states)
            {
                if (v.baseName == baseName)
                {
                    f = v;
                    break;
                }
            }

            // The first state matching by name is returned; otherwise a new state with only its
            // name set is appended.
            if (f == null)
            {
                f = new CharacterBetaState();
                f.baseName = baseName;
                states.Add(f);
            }

            return f;
        }
        #endregion
    }

    [System.Serializable]
    public class CharacterBetaState
    {
        private CharacterBetaStateMachine owner;

        public string baseName;

        public Sequence sequenceToPlay;

        public bool endOnSequenceEnded;
        public bool endAfterTime;

        public float time;

        public List<string> reactions = new List<string>();

        /// <summary>
        /// Runtime-only flag, kept out of serialization so it is never saved with the state data.
        /// </summary>
        [System.NonSerialized]
        public bool ended = false;

        public CharacterBetaState()
        {
        }

        public CharacterBetaState(string baseName, Sequence sequenceToPlay, bool endOnSequnceEnded = false, bool endAfterTime = false, float time = 0)
        {
            this.baseName = baseName;
            Fill(sequenceToPlay, endOnSequnceEnded, endAfterTime, time);
        }

        public void Fill(Sequence sequenceToPlay, bool endOnSequnceEnded = false, bool endAfterTime = false, float time = 0)
        {
            this.sequenceToPlay = sequenceToPlay;
            this.endAfterTime = endAfterTime;
            this.time = time;
            endOnSequenceEnded = endOnSequnceEnded;
        }

        public void Init(CharacterBetaStateMachine owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Adds the reaction name once; duplicates are ignored.
        /// </summary>
        public void EnsureReaction(string reaction)
        {
            if (!reactions.Contains(reaction))
                reactions.Add(reaction);
        }
    }

}
