/*
 * Selecting the item during the return interrupts it and switches to DraggingState; the handler
 * added in Init is removed in Close so it cannot fire after the state ends. Otherwise each frame
 * moves the item with CapLerp toward lastSafePosition and, once it is within one unit, snaps it
 * there and hands over to SittingOnTableState.
 */
using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// Pulls a dropped item back toward its last safe position, then leaves it resting on the table.
	/// </summary>
	internal class ReturningToSafePositionState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public ReturningToSafePositionState()
		{

		}
		
		public override void Init()
		{
			owner.selectable.selectedEvent += new GameBasics.SelectedEventHandler(OnSelected);	
		}
		
		public override void Close ()
		{
			owner.selectable.selectedEvent -= new GameBasics.SelectedEventHandler(OnSelected);	
		}
		
		private void OnSelected()
		{
			// Go to the DraggingState.
			owner.state.ChangeState( new DraggingState() );	
		}
					
		public override void Update ()
		{
			MoveTowardsSafePosition();
		
			if( WithinRangeOfSafePosition() )
			{
				// Snapping before the state change closes the gap of less than one unit left by
				// the approach.
				SnapToSafePosition();
			
				owner.state.ChangeState( new SittingOnTableState() );
			}
		}
		
		private void MoveTowardsSafePosition()
		{
			owner.cachedTransform.position = MathHelper.CapLerp( owner.cachedTransform.position, owner.lastSafePosition, owner.moveSpeed / 5f );
		}
		
		private bool WithinRangeOfSafePosition()
		{
			if( Vector3.Distance( owner.cachedTransform.position, owner.lastSafePosition ) < 1.0f )
				return true;
				
			return false;
		}
		
		private void SnapToSafePosition()
		{
			owner.cachedTransform.position = owner.lastSafePosition;
		}
	}
}
