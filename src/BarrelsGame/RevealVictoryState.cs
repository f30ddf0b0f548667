/*
 * Handles a won round. It plays the target's victory sequence and raises difficulty up to 3. After
 * delayUntilShowOthers it opens every other barrel, then waits delayWhileShowingOthers before the
 * next round.
 */
using UnityEngine;

namespace BarrelsGame{

	public class RevealVictoryState : FSMState<BarrelsGameManager>
	{
		public float timerUntilShowOthers;
		public float timerUntilEnd;

		private bool showedOthers = false;

		public override void Init()
		{
			owner.targetSet.victorySequence.Play();

			timerUntilShowOthers = owner.delayUntilShowOthers;
			timerUntilEnd = owner.delayWhileShowingOthers;

			// With dontShowOthersOnWin set, the others stay closed and only the end timer runs.
			showedOthers = owner.dontShowOthersOnWin;

			if(owner.difficultyLevel < 3)
				owner.difficultyLevel++;

			AddDelay(owner.delayUntilShowOthers, () => {
				owner.ProgressAnim();
			});
		}

		public override void Update()
		{
			//show other
			if(!showedOthers)
			{
				timerUntilShowOthers -= Time.deltaTime;
				if(timerUntilShowOthers < 0)
				{
					foreach(BarrelSet set in owner.barrelSets)
					{
						if(set != owner.targetSet)
							set.showSequence.Play();
					}
					showedOthers = true;
				}
			}
			else
			{
				// The end timer counts only after the others open, giving 3 + 6 = 9 seconds with
				// the default delays.
				timerUntilEnd -= Time.deltaTime;
				if(timerUntilEnd < 0)
				{
					owner.state.ChangeState(new WaitingForNextRoundState());
				}
			}
		}

		public override void Close()
		{
		}

	}
}
