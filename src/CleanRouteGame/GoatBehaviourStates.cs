/*
 * Goat states for GoatBehaviour's machine. Each Init starts sequences, and each Update counts a
 * timer down and picks the next state. Running starts a jump on JumpEvent and, once victory is
 * pending, counts extra time before VictoryState. A hit goes from Hit to GettingUp to Running, and
 * Running becomes Loss if the bad guy has caught up. Loss and Victory define no Update and show
 * the reset button.
 */
using UnityEngine;
namespace CleanRouteGame
{
	public class RunningState : FSMState<GoatBehaviour>
	{
		public override void Init()
		{
			// Loss is checked on entering Running, so a catch-up flagged during a hit takes effect
			// once the goat gets up.
			if (owner.waitingForLoss)
			{
				owner.state.ChangeState(new LossState());
				return;
			}
			CleanRouteGameManager.instance.GoatRunningSequence.Play();
			CleanRouteGameManager.instance.PlayBackgrounds();
			if (!owner.waitingForVictory)
			{
				// After victory the chase sequence stays stopped.
				CleanRouteGameManager.instance.BadGuyChaseSequence.Play();
			}
			// The listener is added on each entry and removed in Close, so a jump can only start
			// from this state.
			Events.instance.AddListener<GameBasics.JumpEvent>(OnJumpEvent);
		}

		public override void Update()
		{
			if (owner.waitingForVictory)
			{
				owner.distanceRunSinceVictory += Time.deltaTime;
				if (owner.distanceRunSinceVictory > CleanRouteGameManager.instance.extraTimeForVictory)
				{
					owner.state.ChangeState(new VictoryState());
				}
			}
		}

		void OnJumpEvent(GameBasics.JumpEvent e)
		{
			owner.state.ChangeState(new JumpingState());	
		}

		public override void Close()
		{
			CleanRouteGameManager.instance.GoatRunningSequence.Stop();
			Events.instance.RemoveListener<GameBasics.JumpEvent>(OnJumpEvent);		
		}
	}

	public class JumpingState : FSMState<GoatBehaviour>
	{
		private float outroTimer;
		/// <summary>
		/// Each jump gets a new JumpingState, so the outro plays once per jump.
		/// </summary>
		private bool waitingForOutro = true;
		public override void Init()
		{
			owner.jumpSimple.Jump();
			outroTimer = CleanRouteGameManager.instance.timeToWaitForJumpOutro;
			CleanRouteGameManager.instance.PlayBackgrounds();
			CleanRouteGameManager.instance.GoatJumpIntroSequence.Play();
		}

		public override void Update()
		{
			if (waitingForOutro)
			{
				outroTimer -= Time.deltaTime;
				if (outroTimer <= 0)
				{
					CleanRouteGameManager.instance.GoatJumpOutroSequence.Play();
					waitingForOutro = false;
				}
			}

			// Returns to running as soon as JumpSimple reports that it has landed, even before the
			// outro has played.
			if (!owner.jumpSimple.jumping)
			{
				owner.state.ChangeState(new RunningState());
			}

			// Victory time keeps counting mid-jump, but the switch to VictoryState is only checked
			// in RunningState.
			if (owner.waitingForVictory)
			{
				owner.distanceRunSinceVictory += Time.deltaTime;
			}
		}
	}

	public class HitState : FSMState<GoatBehaviour>
	{
		private float fallTimer;
		public override void Init()
		{
			fallTimer = CleanRouteGameManager.instance.fallTime;
			CleanRouteGameManager.instance.GoatFallingSequence.Play();
		}

		public override void Update()
		{
			fallTimer -= Time.deltaTime;
			if (fallTimer <= 0)
			{
				owner.state.ChangeState(new GettingUpState());
			}
		}

		public override void Close()
		{
		}
	}

	public class GettingUpState : FSMState<GoatBehaviour>
	{
		private float getUpTimer;
		public override void Init()
		{
			getUpTimer = CleanRouteGameManager.instance.getUpTime;
			CleanRouteGameManager.instance.GoatGetUpSequence.Play();
			// The backgrounds stay paused while getting up; RunningState.Init restarts them.
			CleanRouteGameManager.instance.PauseBackgrounds();
			// The bad guy closes in only during this state, because Close clears the flag on any
			// exit.
			CleanRouteGameManager.instance.badGuy.catchingUp = true;

		}

		public override void Update()
		{
			getUpTimer -= Time.deltaTime;
			if (getUpTimer <= 0)
			{
				owner.state.ChangeState(new RunningState());
			}
		}
		public override void Close()
		{
			CleanRouteGameManager.instance.badGuy.catchingUp = false;

		}
	}

	public class LossState : FSMState<GoatBehaviour>
	{
		public override void Init()
		{
			CleanRouteGameManager.instance.BadGuyChaseSequence.Stop();
			CleanRouteGameManager.instance.PauseBackgrounds();
			CleanRouteGameManager.instance.BadGuyOnLossSequence.Play();
			CleanRouteGameManager.instance.GoatLossSequence.Play();
			// Play stops here until the reset button is used.
			CleanRouteGameManager.instance.ResetButton.SetActive(true);

		}

		public override void Close()
		{
			CleanRouteGameManager.instance.BadGuyOnLossSequence.Stop();
			CleanRouteGameManager.instance.GoatLossSequence.Stop();
		}
	}

	public class VictoryState : FSMState<GoatBehaviour>
	{
		public override void Init()
		{
			CleanRouteGameManager.instance.PauseBackgrounds();
			CleanRouteGameManager.instance.GoatVictorySequence.Play();
			CleanRouteGameManager.instance.badGuy.fallingBehind = false;
			CleanRouteGameManager.instance.ResetButton.SetActive(true);

		}

		public override void Close()
		{
			CleanRouteGameManager.instance.GoatVictorySequence.Stop();
			CleanRouteGameManager.instance.BaddGuyOnVictorySequence.Stop();
		}
	}
}
