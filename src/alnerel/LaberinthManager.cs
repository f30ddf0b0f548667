/*
 * Runs the maze level as a small state machine driven by obstacle hits. Obstacle children report
 * by SendMessageUpwards to ObstacleHit, which stops the player and picks a state: StartOver resets
 * the player, Rock backs it up, Victory disables the player component. StartGame and Rock then
 * move to the empty Wait state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alnerel
{
    public class LaberinthManager : MonoBehaviour
    {
        public FiniteStateMachine<LaberinthManager> state;
        public WalkToMouseOnly player;

        public bool firstStart = true;

        public List<Obstacle> obsticals = new List<Obstacle>();
        void Start()
        {

            state =
                  new FiniteStateMachine<LaberinthManager>(this);

            state.ChangeState
                (new StartGame());

        }

        /// <summary>
        /// Called by message name, so this name and its single ObstacleType parameter must match
        /// what Obstacle sends.
        /// </summary>
        void ObstacleHit(ObstacleType type)
        {
            player.StopMe();

            print(type);

            if (type == ObstacleType.StartOver)
                state.ChangeState(new StartGame());

            if (type == ObstacleType.Rock)
                state.ChangeState(new Rock());

            if (type == ObstacleType.Victory) // victory
                state.ChangeState(new Victory());
        }

        public class StartGame : FSMState<LaberinthManager>
        {
            public override void Init()
            {
                print("Restart?");

                // Wait is entered before the first-start check, so both paths end in Wait; only
                // starts after the first one reset the player.
                myMachnie.ChangeState(new Wait()); ;

                if (owner.firstStart)
                {
                    owner.firstStart = false;
                    return;
                }

                owner.player.Reset(); //come back


            }

        }

        public class Rock : FSMState<LaberinthManager>
        {
            public override void Init()
            {
                owner.player.BackUp();
                myMachnie.ChangeState(new Wait());

            }
        }

        public class Wait : FSMState<LaberinthManager>
        {
            public override void Init()
            {

            }
        }

        public class Victory : FSMState<LaberinthManager>
        {
            public override void Init()
            {
                owner.player.enabled = false;
            }
        }
    }

}
