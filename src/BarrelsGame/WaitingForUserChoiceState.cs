/*
 * While active, sends the round to victory or loss depending on whether the picked barrel belongs
 * to the target set.
 */
namespace BarrelsGame{
	public class WaitingForUserChoiceState : FSMState<BarrelsGameManager>
	{

		public override void Init()
		{
			Events.instance.AddListener<BarrelChoiceEvent>(OnBarrelChosen);
		}

		public override void Close()
		{
			Events.instance.RemoveListener<BarrelChoiceEvent>(OnBarrelChosen);
		}

		void OnBarrelChosen(BarrelChoiceEvent e)
		{
			// Barrels outside barrelSets, such as locked ones, match nothing and are ignored.
			foreach(BarrelSet set in owner.barrelSets)
			{
				if(set.barrel == e.barrel)
				{
					//win
					if(set.ObjectIsTarget)
					{
						OnCorrect();
					}
					//lose
					else
					{
						OnIncorrect(set);
					}
					break;
				}
			}
		}

		void OnCorrect()
		{
			owner.state.ChangeState(new RevealVictoryState());
		}

		void OnIncorrect(BarrelSet set)
		{
			// Must be stored before the change, since RevealLossState.Init reads it.
			owner.wrongSet = set;

			owner.state.ChangeState(new RevealLossState());
		}

	}
}
