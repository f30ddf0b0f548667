using UnityEngine;

namespace BarrelsGame{

	/// <summary>
	/// Plays the intro (or the target's show) and moves on once the target's hide sequence is no
	/// longer playing.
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
			if(!owner.targetSet.hideSequence.IsPlaying)
			{
				owner.state.ChangeState(new WaitingForNextRoundState());
			}
		}
	}
}
