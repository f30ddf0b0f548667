/*
 * Runs a choice game as a state machine. GameInit indexes the choice groups and queues every
 * ChoiceTypes value, GameIntro plays the intro, and FirstReveal shows the group for the queue's
 * head and waits for input. A tap during FirstReveal is judged by ChoiceCompare. A right answer
 * dequeues and goes through DetermineNext to the next reveal or to Victory; a wrong answer or a
 * timeout goes through BadSelection and repeats the same choice. States advance through AddDelay
 * callbacks timed from each Sequence's length.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace focusGame
{

    public class FocusPocusManager : MonoBehaviour {


        FiniteStateMachine<FocusPocusManager> state;
      
        public List<ChoiceGroups> groups;
        /// <summary>
        /// Filled by GameInit; every ChoiceTypes value needs a group here, or the lookups in
        /// FirstReveal and ChoiceCompare fail.
        /// </summary>
        Dictionary<ChoiceTypes, ChoiceGroups> indexedGroups;

        public Sequence introAnimation;
        public Sequence firstReveal;
        public Sequence badReveal;
        public Sequence victory;
        public Element hideIcons;
        public Element showIcons;
        public Sequence clickSnd;

        /// <summary>
        /// The head is the choice the player must pick now, and it only shrinks on correct answers.
        /// </summary>
        public Queue<ChoiceTypes> nextUp = new Queue<ChoiceTypes>();

        public bool paused = false;

        float timeToShow = 4f;
        float timeToWaitForHide = 5f;
        public float chooseWaitTime = 5f;

        public Sequence Reset;



        void Start()
        {

            state = new FiniteStateMachine<FocusPocusManager>(this);

            state.ChangeState(new GameInit());
        }


        /// <summary>
        /// Disabling switches to PageTurn, a state with an empty Init.
        /// </summary>
        void OnDisable()
        {
            state.ChangeState(new PageTurn());
        }

        public void Pause()
        {
            paused = !paused;
        }

		// Update is called once per frame
		void Update () {
            // While paused, the state machine is not updated and SelectInput ignores taps.
            if (paused)
            {
                return;
            }
            state.Update();


        }

        public void SelectInput(ChoiceTypes choice)
        {
            if (paused)
            {
                return;
            }

            // Taps count only during FirstReveal; at other times only the click sound plays.
            if (state.State.GetType() == typeof(FirstReveal))
            {
                state.ChangeState(new ChoiceCompare(choice));
            }
            clickSnd.Play();
        }



        public class GameInit : FSMState<FocusPocusManager>
        {

            // set all icons to disabled

            // configure the queue

            // proceed to the intro
            public override void Init()
            {
                // index the groups
                Dictionary<ChoiceTypes, ChoiceGroups> indexedGroups = owner.indexedGroups = new Dictionary<ChoiceTypes, ChoiceGroups>();

                foreach (ChoiceGroups group in owner.groups)
                {
                    // Dictionary.Add throws on a repeated cType, so each group needs a distinct
                    // type.
                    indexedGroups.Add(group.cType, group);
                    group.aeObj.SetActive(false);

                }

                // The queue holds every enum value once, in the order Enum.GetValues returns them,
                // and that is the order in which choices are asked.
                List<ChoiceTypes> list = Enum.GetValues(typeof(ChoiceTypes)).Cast<ChoiceTypes>().ToList();
                owner.nextUp = new Queue<ChoiceTypes>(list);

                myMachnie.ChangeState(new GameIntro());
            }
        }

        ///<summary>
        /// Plays the intro animation, then moves on to the first reveal
        ///</summary>
        public class GameIntro : FSMState<FocusPocusManager>
        {

            public override void Init()
            {
                // play anim controlled
                owner.introAnimation.Play();

                AddDelay(owner.introAnimation.lenghtInSecconds, () => {
                    myMachnie.ChangeState(new FirstReveal());
                });
                
            }


        }


        /// <summary>
        /// Reveals the current choice and waits for a tap. Counts as a bad selection if the wait runs out.
        /// </summary>
        public class FirstReveal : FSMState<FocusPocusManager>
        {

            public override void Init()
            {
                owner.firstReveal.Play();

                var curr = owner.indexedGroups[owner.nextUp.Peek()];

                // Two timers run here: after the reveal the icons appear, and after the reveal
                // plus chooseWaitTime an unanswered choice counts as wrong. With a 2 s reveal and
                // the default 5 s wait, the timeout fires at 7 s.
                AddDelay(owner.chooseWaitTime + owner.firstReveal.lenghtInSecconds, ()=> {
                    myMachnie.ChangeState(new BadSelection());
                });
               

                AddDelay(owner.firstReveal.lenghtInSecconds, () => {
                    owner.showIcons.Play();

                });


                curr.aeObj.SetActive(true);


            }
        }

        

        
        /// <summary>
        /// Compares the selection to the current choice
        /// </summary>
        public class ChoiceCompare : FSMState<FocusPocusManager>
        {

            private ChoiceTypes choice;

            public ChoiceCompare(ChoiceTypes chType)
            {

                choice = chType;
            }

            public override void Init()
            {

                // Only a right answer removes the head, so a wrong one leaves the same choice to
                // be shown again.
                if (choice == owner.nextUp.Peek())
                {
                    print("got it right");
                    owner.indexedGroups[owner.nextUp.Peek()].animType.Play();
                    owner.nextUp.Dequeue();
                    myMachnie.ChangeState(new DetermineNext());

                } else
                {
                    myMachnie.ChangeState(new BadSelection());
                    print("Got it wrong");
                }
            }
        }


        public class BadSelection : FSMState<FocusPocusManager>
        {

            public override void Init()
            {
                owner.hideIcons.Play();

                owner.badReveal.Play();
                AddDelay(owner.badReveal.lenghtInSecconds, () => {

                  
                    myMachnie.ChangeState(new FirstReveal());
                });
            }

            /// <summary>
            /// Leaving this state hides every group's object, so the next FirstReveal shows only
            /// the current one.
            /// </summary>
            public override void Close()
            {

                foreach (ChoiceGroups group in owner.groups)
                {
                    group.aeObj.SetActive(false);
                }
            }
        }


        public class DetermineNext : FSMState<FocusPocusManager>
        {
            public override void Init()
            {
                owner.hideIcons.Play();

                owner.firstReveal.Play();

                AddDelay(owner.firstReveal.lenghtInSecconds, () => {


                    // The queue empties only after the last correct answer, so zero here means
                    // every choice was matched.
                    if (owner.nextUp.Count == 0)
                    {
                        myMachnie.ChangeState(new Victory());

                    }

                    if (owner.nextUp.Count != 0)
                    {
                        myMachnie.ChangeState(new FirstReveal());

                    }
                });

            }

            public override void Close()
            {
                foreach (ChoiceGroups group in owner.groups)
                {
                    group.aeObj.SetActive(false);
                }
            }



        }
      

        public class Victory : FSMState<FocusPocusManager>
        {

            public override void Init()
            {
                owner.victory.Play();
            }
        }

        public class PageTurn : FSMState<FocusPocusManager>
        {

            public override void Init()
            {

            }
        }

        public class ResetGame : FSMState<FocusPocusManager>
        {

            public override void Init()
            {
                // Goes straight to GameIntro without GameInit, so the queue and groups are not
                // rebuilt.
                owner.Reset.Play();

                myMachnie.ChangeState(new GameIntro());

            }
        }
        
    }



}
