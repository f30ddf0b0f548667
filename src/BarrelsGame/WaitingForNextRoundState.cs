/*
 * Shows the reset button, applies level unlocks and moves to ResetButtonAnimatingState on any
 * GenericGameEvent. Close removes the listener.
 */
using UnityEngine;

namespace BarrelsGame{

	public class WaitingForNextRoundState : FSMState<BarrelsGameManager>
	{
		public override void Init()
		{
			owner.resetButtonToDisable.SetActive(true);

			owner.SortBarrelsByLevel();

			Events.instance.AddListener<GenericGameEvent>(OnButtonPressed);
		}

		public override void Close()
		{
			Events.instance.RemoveListener<GenericGameEvent>(OnButtonPressed);
		}

		void OnButtonPressed (GenericGameEvent e)
		{
			owner.state.ChangeState(new ResetButtonAnimatingState());
		}
	}
}
