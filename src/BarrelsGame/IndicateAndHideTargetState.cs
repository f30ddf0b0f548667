/*
 * Plays the target's hide sequence, then starts mixing once that sequence stops playing.
 */
using UnityEngine;

namespace BarrelsGame{

	public class IndicateAndHideTargetState : FSMState<BarrelsGameManager>
	{
		public override void Init()
		{
			owner.targetSet.hideSequence.Play();
		}

		public override void Update()
		{
			if(!owner.targetSet.hideSequence.IsPlaying)
			{
				owner.state.ChangeState(new MixUpBarrelsState());
			}
		}
	}
}
