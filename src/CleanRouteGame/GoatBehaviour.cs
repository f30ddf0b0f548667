/*
 * Runs the goat through a state machine that Start creates and Update advances, and passes its
 * collisions to the manager. While it is running or jumping, touching an object whose
 * DisableAfterATime is still inert sends it to HitState. Every touch also lets the manager advance
 * its queue. A GenericGameEvent clears the flags, resets the bad guy and the manager, and returns
 * the goat to running.
 */
using System;
using UnityEngine;
using GameBasics;
namespace CleanRouteGame
{
	public class GoatBehaviour : MonoBehaviour
	{
		public FiniteStateMachine<GoatBehaviour> state;
		[NonSerialized]
		public float distanceRunSinceVictory;
		public bool waitingForVictory;
		public bool waitingForLoss;
		[NonSerialized]
		public JumpSimple jumpSimple;

		void OnEnable()
		{
			Events.instance.AddListener<GenericGameEvent>(OnResetEvent);
		}

		void OnDisable()
		{
			Events.instance.RemoveListener<GenericGameEvent>(OnResetEvent);
		}

		void OnResetEvent(GenericGameEvent e)
		{
			ResetEverything();
		}

		void Start()
		{
			jumpSimple = GetComponent<JumpSimple>();
			state = new FiniteStateMachine<GoatBehaviour>(this);
			state.ChangeState(new RunningState());
		}
		void Update()
		{
			state.Update();
		}

		void OnTriggerEnter2D(Collider2D coll)
		{
			System.Type t = state.State.GetType();
			if ( t == typeof(RunningState) || t == typeof(JumpingState) )
			{
				DisableAfterATime d = coll.GetComponent<DisableAfterATime>();
				if (d && d.inert)
				{
					HitObstacle();
				}
			}
			// This runs for every collider, hit or not, so an unfilled hole that knocks the goat
			// down still leaves the queue.
			CleanRouteGameManager.instance.CharacterPassedObject(coll.gameObject);
		}

		public void HitObstacle()
		{
			state.ChangeState(new HitState());
		}

		public void PlayVictory()
		{
			// The chase sequence stops and the victory flag is set, so RunningState starts
			// counting toward VictoryState.
			CleanRouteGameManager.instance.badGuy.fallingBehind = true;
			CleanRouteGameManager.instance.BadGuyChaseSequence.Stop();
			CleanRouteGameManager.instance.BaddGuyOnVictorySequence.Play();
			waitingForVictory = true;
		}

		public void BadGuyCaughtUp()
		{
			waitingForLoss = true;
		}

		public void ResetEverything()
		{
			waitingForLoss = false;
			waitingForVictory = false;
			distanceRunSinceVictory = 0;
			CleanRouteGameManager.instance.badGuy.ResetEverything();
			CleanRouteGameManager.instance.ResetEverything();
			state.ChangeState(new RunningState());
		}
	}
}
