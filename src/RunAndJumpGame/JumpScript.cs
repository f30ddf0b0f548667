/*
 * Drives the player of a run-and-jump minigame through a state machine that JumpBehaviour owns and
 * ticks every frame. It turns mouse clicks into clickedEvent. The states run Intro to Running,
 * then Running to Jumping on a click or to Falling on a collision. Jumping returns to Running
 * after two timed stages, Falling returns after the fall time, and Running enters Victory once the
 * score reaches the target. Each state subscribes to clickedEvent and collidedEvent in Init and
 * unsubscribes in Close, so only the active state reacts. Settings and sequences come from the
 * RunAndJumpGameManager singleton, which must be set before Start runs.
 */
using UnityEngine;
using GameBasics;

namespace RunAndJumpGame {
	public class JumpBehaviour : MonoBehaviour {

		public FiniteStateMachine<JumpBehaviour> state;
		public EventDelegate clickedEvent;
		public EventColliderTrigger eventCollider;

		[System.NonSerialized]
		public float currentJumpHeightFromBase;
		[System.NonSerialized]
		public float jumpSpeed;
		[System.NonSerialized]
		public bool jumping;

		private Vector3 transformForJumpingOriginalPosition;

		public float timeToTake;

		void Start () {
			state = new FiniteStateMachine<JumpBehaviour>(this);
			state.ChangeState(new RunningState());

			// Kept so that JumpDown can return the jump transform to where it began.
			transformForJumpingOriginalPosition = RunAndJumpGameManager.instance.transformToMakeJump.position;
		}

		void Update () {
			state.Update();
		}

		void OnMouseDown () {
			clickedEvent.Raise();
		}
		
		public void JumpUp () {
			var manager = RunAndJumpGameManager.instance;

			// The target is the absolute position jumpVector * 11, not an offset from the start;
			// with the normalised default up vector this is (0, 11, 0). The rise and the fall each
			// take timeToTake.
			LeanTween.move(manager.transformToMakeJump.gameObject, manager.jumpVector * 11.0f, timeToTake).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
				JumpDown();
			});
		}

		private void JumpDown () {
			var manager = RunAndJumpGameManager.instance;

			LeanTween.move(manager.transformToMakeJump.gameObject, transformForJumpingOriginalPosition, timeToTake).setEase(LeanTweenType.easeInQuad).setOnComplete(() => {
				// jumping is cleared only when the descent tween finishes.
				jumping = false;
			});
		}

	}

	public class IntroState : FSMState<JumpBehaviour> {

		private float timer;

		public override void Init () {
			RunAndJumpGameManager manager = RunAndJumpGameManager.instance;

			// Setting Running to false pauses the backgrounds and stops the items.
			manager.Running = false;

			manager.introSequence.Play();

			timer = manager.introTimeInSeconds;
		}

		public override void Update () {
			timer -= Time.deltaTime;
			if(timer <= 0) {
				owner.state.ChangeState(new RunningState());
			}
		}

		public override void Close () {
			var manager = RunAndJumpGameManager.instance;

			manager.introSequence.Stop();
		}

	}

	public class RunningState : FSMState<JumpBehaviour> {

		public override void Init () {
			RunAndJumpGameManager manager = RunAndJumpGameManager.instance;
			manager.Running = true;

			// Removed again in Close; without that, later states would still fire these handlers.
			owner.clickedEvent += OnClicked;
			owner.eventCollider.collidedEvent += OnCollided;

			manager.runningSequence.Play();

			// Checked on every entry to Running, so points scored during a jump win as soon as the
			// jump ends.
			if (RunAndJumpGameManager.instance.HasEnoughScoreToWin()) {
				owner.state.ChangeState(new VictoryState());
			}
		}
		
		private void OnClicked () {
			owner.state.ChangeState(new JumpingState());
		}

		private void OnCollided (Collider2D other) {
			owner.state.ChangeState(new FallingState());
		}

		public override void Close () {
			RunAndJumpGameManager.instance.runningSequence.Stop();

			owner.clickedEvent -= OnClicked;
			owner.eventCollider.collidedEvent -= OnCollided;
		}

	}

	public class JumpingState : FSMState<JumpBehaviour> {

		private float timer;
		/// <summary>
		/// The first stage lasts the intro-and-freeze time and the second the outro time; after
		/// both, the state returns to Running.
		/// </summary>
		private bool inFirstStageOfJumping = true;

		public override void Init () {
			owner.currentJumpHeightFromBase = 0;
			RunAndJumpGameManager.instance.jumpingIntroSequence.Play();
			timer = RunAndJumpGameManager.instance.jumpAnimIntroAndFreezeTimeInSeconds;

			owner.jumping = true;
			owner.jumpSpeed = RunAndJumpGameManager.instance.jumpVelocity;

			owner.clickedEvent += OnClicked;
			owner.eventCollider.collidedEvent += OnCollided;

			owner.JumpUp();
		}

		public override void Update () {
			if (inFirstStageOfJumping) {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					RunAndJumpGameManager.instance.jumpingOutroSequence.Play();
					timer = RunAndJumpGameManager.instance.jumpAnimOutroTimeInSeconds;
					inFirstStageOfJumping = false;
				}
			} else {
				timer -= Time.deltaTime;
				if (timer <= 0) {
					owner.state.ChangeState(new RunningState());
				}
			}
		}

		private void OnClicked () {
			// A re-jump is allowed only in the second stage and only while the height from base is
			// below 0.5; it restarts this state, which calls JumpUp again.
			if (inFirstStageOfJumping == false && owner.currentJumpHeightFromBase < 0.5f) {
				owner.state.ChangeState(new JumpingState());
			}
		}

		private void OnCollided (Collider2D other) {
			Debug.Log("Height:" + owner.currentJumpHeightFromBase);
			// In the second stage a collision knocks the runner down.
			if (inFirstStageOfJumping == false) {
				owner.state.ChangeState(new FallingState());
			} else {
				// High in the first stage, the item passes under the runner: it is cleared.
				RunAndJumpGameManager.instance.Score++;
			}
		}

		public override void Close () {
			var manager = RunAndJumpGameManager.instance;

			manager.jumpingIntroSequence.Stop();
			manager.jumpingOutroSequence.Stop();

			owner.clickedEvent -= OnClicked;
			owner.eventCollider.collidedEvent -= OnCollided;
		}

	}

	public class FallingState : FSMState<JumpBehaviour> {

		private float timer;

		public override void Init () {
			RunAndJumpGameManager manager = RunAndJumpGameManager.instance;
			manager.Running = false;

			manager.fallingSequence.Play();

			// The runner stays down for the length of the fall sequence and then runs again.
			timer = manager.fallTimeInSeconds;

			// A hit that fells the runner resets the score to zero, so the win needs scoreToWin
			// points without being hit.
			manager.Score = 0;
		}

		public override void Update () {
			timer -= Time.deltaTime;
			if(timer <= 0) {
				owner.state.ChangeState(new RunningState());
			}
		}

		public override void Close () {
			RunAndJumpGameManager.instance.fallingSequence.Stop();
		}

	}

	public class VictoryState : FSMState<JumpBehaviour> {

		private float timer;

		public override void Init () {
			RunAndJumpGameManager manager = RunAndJumpGameManager.instance;

			manager.Running = false;

			manager.victorySequence.Play();
			AnalyticsEvents.GameWin(manager.gameName);

			timer = manager.victoryTimeInSeconds;
		}

		public override void Update () {

			// When replay is on, the state waits victoryTimeInSeconds and then restarts from
			// Intro; otherwise it moves to FinishedState on the next update.
			if (RunAndJumpGameManager.instance.replayGameAfterVictory) {
				timer -= Time.deltaTime;
				if(timer <= 0) {
					owner.state.ChangeState(new IntroState());
				}
			} else {
				owner.state.ChangeState(new FinishedState());
			}
		}

		public override void Close () {
			var manager = RunAndJumpGameManager.instance;
			// Resetting here keeps a replayed round from winning at once, since RunningState
			// checks HasEnoughScoreToWin on entry.
			manager.Score = 0;
		}

	}

	public class FinishedState : FSMState<JumpBehaviour> {

		public override void Init () {
			// Without an enabled collider, OnMouseDown no longer fires, so clicks stop reaching
			// the machine.
			var col = owner.GetComponent<BoxCollider2D>();
			col.enabled = false;
		}
	}
}
