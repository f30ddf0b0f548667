/*
 * Waits for the reset button animation to stop, then hides the target; leaving the state hides the
 * reset button.
 */
using UnityEngine;

namespace BarrelsGame{


	public class ResetButtonAnimatingState : FSMState<BarrelsGameManager> {
	
		public override void Update()
		{
			if(!owner.resetButtonAnimSequence.IsPlaying)
			{
				owner.state.ChangeState(new IndicateAndHideTargetState());
			}
		}

		public override void Close()
		{
			owner.resetButtonToDisable.SetActive(false);
		}
	}

}
