/*
 * Handles a lost round. It opens the wrongly chosen barrel and lowers difficulty when configured.
 * Separate timers then play the loss sound and reveal the target. It returns to
 * WaitingForNextRoundState once both shows stop.
 */
using UnityEngine;

namespace BarrelsGame{

	public class RevealLossState : FSMState<BarrelsGameManager>
	{
		public float timerUntilShowTarget;
		private bool showedTarget;

		public float timerUntilPlayLossSound;
		private bool playedLossSound;

		public override void Init()
		{
			owner.wrongSet.showSequence.Play();

			timerUntilShowTarget = owner.delayToRevealTarget;
			timerUntilPlayLossSound = owner.delayToPlayLossSound;
			//reduce 1 level
			if(owner.difficultyLevel > 0 && owner.reduceOneLevelOnFail == true)
			{
				owner.difficultyLevel--;
			}
			// Caps the level at the last progressCount index, e.g. 3 with four entries.
			if(owner.difficultyLevel > owner.progressCount.Count - 1)
			{
				owner.difficultyLevel = owner.progressCount.Count - 1;
			}

			// The reversal animation runs after the loss-sound delay, once the level change above
			// has been applied.
			AddDelay(owner.delayToPlayLossSound, () => {
				owner.ProgressRevAnim();
			});
		}

		public override void Update()
		{
			if(!playedLossSound)
			{
				timerUntilPlayLossSound -= Time.deltaTime;
				if(timerUntilPlayLossSound < 0)
				{
					if(owner.lossSoundSequence)
						owner.lossSoundSequence.Play();
					playedLossSound = true;
				}
			}

			//show other
			if(!showedTarget)
			{
				timerUntilShowTarget -= Time.deltaTime;
				if(timerUntilShowTarget < 0)
				{
					owner.targetSet.showSequence.Play();
					showedTarget = true;
				}
			}
			else if (!owner.targetSet.showSequence.IsPlaying && !owner.wrongSet.showSequence.IsPlaying)
			{
				// Checked only after the target reveal has started, so the state never ends before
				// the target is shown.
				owner.state.ChangeState(new WaitingForNextRoundState());
			}
		}

		public override void Close()
		{
		}
	}
}
