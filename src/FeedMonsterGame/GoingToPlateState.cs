/*
 * Slides a food item onto the plate and, once it arrives, asks the monster whether to eat it. For
 * as long as this state lasts, the manager's currentItemOnPlate points at this item, and Close
 * clears it.
 */
using UnityEngine;

namespace FeedMonsterGame
{
	internal class GoingToPlateState : FSMState<OnSnapBehaviour>
	{
		// Constructor
		public GoingToPlateState()
		{
		}
		
		public override void Init()
		{
			// Set the gameManager's currentItemOnPlate to this behaviour
			FeedMonsterGameManager.instance.currentItemOnPlate = owner;
		}
	
		public override void Update ()
		{
			Vector3 targetPos = MathHelper.Snap2D( owner.cachedTransform.position, FeedMonsterGameManager.instance.plateTransform.position );
					
			owner.cachedTransform.position = Vector3.MoveTowards( owner.cachedTransform.position, targetPos, owner.moveSpeed * Time.deltaTime );
		
			// Within one unit the item is snapped exactly onto the target, and MakeMonsterEat runs
			// on every such frame until the state changes.
			if( Vector3.Distance( owner.cachedTransform.position, targetPos ) < 1.0f )
			{
				owner.cachedTransform.position = targetPos;
				
				MakeMonsterEat();
			}
		}

		private void MakeMonsterEat()
		{
			FeedMonsterGameManager.instance.monster.DetermineWhetherToEatFood();
		}
		
		public override void Close ()
		{
			// Set the gameManagers currentFoodOnPlate
			FeedMonsterGameManager.instance.currentItemOnPlate = null;
		}
	}
}
