using UnityEngine;

namespace BarrelsGame{

	/// <summary>
	/// Plays the intro (or the target's show) and moves on once it is no longer playing.
	/// </summary>
	public class InitialRevealState : FSMState<BarrelsGameManager>
	{
		public override void Init()
		{
			if(owner.useThisIntro != null)
			{
				owner.useThisIntro.Play();
			}
			else
			{
				owner.targetSet.showSequence.Play();
			}
			owner.resetButtonToDisable.SetActive(false);
		}

		public override void Update()
		{
			Sequence reveal = owner.useThisIntro != null ? owner.useThisIntro : owner.targetSet.showSequence;
			if(!reveal.IsPlaying)
			{
				owner.state.ChangeState(new WaitingForNextRoundState());
			}
		}
	}
}
