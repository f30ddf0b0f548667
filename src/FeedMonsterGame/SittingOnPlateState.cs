using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// The item rests on the plate, where the monster can decide whether to eat it.
	/// </summary>
	internal class SittingOnPlateState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public SittingOnPlateState()
		{
		}
		
		public override void Init()
		{
			owner.selectable.selectedEvent += new GameBasics.SelectedEventHandler(OnSelected);
					
			// Set the gameManager's currentFoodOnPlate to this behaviour
			FeedMonsterGameManager.instance.currentItemOnPlate = owner;

			// Notify the monster that the item has landed so it can let us know if it wants it.
			FeedMonsterGameManager.instance.monster.ItemLandedOnPlate();
		
			// Play the intro sequence
			owner.currentSnapArea.introSequence.Play();
		
			// Call any events from the snapArea.
			owner.currentSnapArea.OnSnap();
		}
		
		public override void Close ()
		{
			owner.selectable.selectedEvent -= new GameBasics.SelectedEventHandler(OnSelected);			
			
			// Set the gameManagers currentFoodOnPlate
			FeedMonsterGameManager.instance.currentItemOnPlate = null;
			
			// Play the ending sequence
			owner.currentSnapArea.endingSequence.Play();
		
			// Clear the currentSnapArea
			owner.DetachFromSnapArea();
		}

		private void OnSelected()
		{
			// Go to the DraggingState.
			owner.state.ChangeState( new DraggingState() );	
		}
	}
}
