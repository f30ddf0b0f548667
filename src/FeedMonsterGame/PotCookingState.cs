using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// Cooking in a pot; differs from pan cooking only by also moving the item to the pot's z level
	/// and back.
	/// </summary>
	internal class PotCookingState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public PotCookingState()
		{
		}
		
		public override void Init()
		{
			owner.selectable.selectedEvent += new GameBasics.SelectedEventHandler(OnSelected);
			// Play the intro sequence
			owner.currentSnapArea.introSequence.Play();
		
			// Move the safeObject to the zLevel of the pot
			owner.GoToPotZLevel();
		
			// Call any events from the snapArea.
			owner.currentSnapArea.OnSnap();
		}
		
		public override void Close ()
		{
			owner.selectable.selectedEvent -= new GameBasics.SelectedEventHandler(OnSelected);
			// Play the ending sequence
			owner.currentSnapArea.endingSequence.Play();
		
			// Clear the currentSnapArea
			owner.DetachFromSnapArea();
		
			// Return the safeObject to it startingZLevel
			owner.ReturnFromPotZLevel();
		}
		
		public override void Update ()
		{
			// At 0.125 per second, CookedAmount rises by 1.0 in eight seconds of cooking.
			owner.CookedAmount += 0.125f * Time.deltaTime;	
		}
		
		private void OnSelected()
		{
			// Go to the DraggingState.
			owner.state.ChangeState( new DraggingState() );	
		}
	}
}
