/*
 * Holds a food item while it is being eaten: selection and dragging are off, and GenericGameEvents
 * raised elsewhere drive it. Disappear removes the item, None reparents it to the fork and OtherA
 * reparents it to the mouth. Close removes the listener, so later events no longer touch the item.
 */
using UnityEngine;

namespace FeedMonsterGame
{
	internal class BeingEatenState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public BeingEatenState()
		{
		}
		
		public override void Init()
		{
			// Make sure both selectable and dragWithMouse are false
			owner.selectable.enabled = false;
			owner.dragWithMouse.enabled = false;
		
			// Listen to the Events for GenericGameEvents
			Events.instance.AddListener<GenericGameEvent>( OnGenericGameEvent );
		}
	
		private void OnGenericGameEvent( GenericGameEvent e )
		{
			if( e.type == GameEventType.Disappear )
				OnDisappear();
			else if( e.type == GameEventType.None )
				OnReparentToFork();
			else if( e.type == GameEventType.OtherA )
				OnReparentToMouth();
		}
		
		private void OnDisappear()
		{
			owner.Disappear();	
		}
		
		private void OnReparentToFork()
		{
			// Setting parent keeps the world position, so the item stays where it is and then
			// follows the fork's or mouth's motion.
			owner.cachedTransform.parent = FeedMonsterGameManager.instance.ForkToReparentToOnEating;
		}
		
		private void OnReparentToMouth()
		{
			owner.cachedTransform.parent = FeedMonsterGameManager.instance.MouthToReparentToOnEating;
		}
		
		public override void Close ()
		{
			Events.instance.RemoveListener<GenericGameEvent>( OnGenericGameEvent );
		}
	}
}
