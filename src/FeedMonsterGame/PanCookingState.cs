using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// Cooking on a pan: CookedAmount keeps rising for as long as the item sits on the snap area.
	/// </summary>
	internal class PanCookingState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public PanCookingState()
		{
		}
		
		public override void Init()
		{
			owner.selectable.selectedEvent += new GameBasics.SelectedEventHandler(OnSelected);
			// Play the intro sequence
			owner.currentSnapArea.introSequence.Play();
		
			// Call any events from the snapArea.
			owner.currentSnapArea.OnSnap();
		}
		
		public override void Close ()
		{
			// Unsubscribe here so a later state does not get a second OnSelected.
			owner.selectable.selectedEvent -= new GameBasics.SelectedEventHandler(OnSelected);
			// Play the ending sequence
			owner.currentSnapArea.endingSequence.Play();
		
			// Clear the currentSnapArea
			owner.DetachFromSnapArea();
		}
		
		public override void Update ()
		{
			// Same rate as the pot: 0.125 per second, so 1.0 after eight seconds.
			owner.CookedAmount += 0.125f * Time.deltaTime;	
		}
		
		private void OnSelected()
		{
			// Go to the DraggingState.
			owner.state.ChangeState( new DraggingState() );	
		}
	}
}
