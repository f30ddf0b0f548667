/*
 * Two states for a food item's state machine. On the table, the item waits for selection and then
 * enters dragging. While dragged, it registers itself as the manager's dragged item and, on
 * release, decides where it goes. Both states loop a wiggle sequence only while the item is wholly
 * uncooked, and stop it when they close.
 */
using UnityEngine;
using FeedMonsterGame;
using GameBasics;

namespace FeedMonsterGame
{
	class DraggingState : FSMState<OnSnapBehaviour>
	{
		public override void Init()
		{
			// Subscribed in Init and removed in Close, so only the active dragging state handles a
			// release.
			owner.selectable.mouseReleasedEvent += OnReleased;
			FeedMonsterGameManager.instance.currentDraggingItem = owner;
		}
		
		public override void Close()
		{
			owner.selectable.mouseReleasedEvent -= OnReleased;
			
			if (!!owner.WiggleInHandSequence)
			{
				owner.WiggleInHandSequence.StopAll();
			}
		}
		
		void OnReleased() 
		{
			// Checks run in priority order. The monster area, with an empty plate and a
			// well-cooked item, sends the item to the plate. Otherwise a safe area keeps it on the
			// table, the first empty snap area in range takes it, or it returns to its last safe
			// position. An uncooked item dropped on the monster falls through to the later checks.
			if (FeedMonsterGameManager.instance.WithinRangeOfMonsterArea(owner.cachedTransform))
			{
				if (FeedMonsterGameManager.instance.currentItemOnPlate == null)
				{
					if (owner.IsWellCooked())
					{
						owner.state.ChangeState(new GoingToPlateState());
						return;
					}
				}
			}
			
			if (InRangeOfSafeArea())
			{
				SetSafePosition();
				owner.state.ChangeState(new SittingOnTableState());
				
			}
			else
			{
				var snapArea = GetSnapArea();
				
				if (snapArea != null) 
				{
					SnapToArea(snapArea);
				}
				else
				{
					owner.state.ChangeState(new ReturningToSafePositionState());
				}
			}
		}
		
		public override void Update()
		{
			// Only do this if it is uncooked
			if (!owner.IsCookedAtAll() && owner.WiggleInHandSequence != null)
			{
				if (!owner.WiggleInHandSequence.IsPlaying)
				{
					owner.WiggleInHandSequence.Play();	
				}
				
			}
		}

		bool InRangeOfSafeArea()
		{
			return FeedMonsterGameManager.instance.WithinRangeOfSafeAreas(owner.cachedTransform);
		}

		void SetSafePosition()
		{
			// Only drops inside a safe area update the position that later returns go back to.
			owner.lastSafePosition = owner.cachedTransform.position;
		}

		SnapArea GetSnapArea()
		{
			return FeedMonsterGameManager.instance.GetUnfilledSnapAreaInRange(owner.cachedTransform);
		}

		void SnapToArea(SnapArea snapArea)
		{
			owner.SnapToArea(snapArea);
			var next = GetStateFromSnapAreaType(snapArea.type);
			owner.state.ChangeState(next);
		}

		FSMState<OnSnapBehaviour> GetStateFromSnapAreaType(SnapAreaType type)
		{
			switch (type)
			{
				case SnapAreaType.Pot:
					return new PotCookingState();
				case SnapAreaType.FryingPan:
					return new PanCookingState();
				case SnapAreaType.Plate:
					return new SittingOnPlateState();
				// Area types without a mapped state put the item straight back into dragging.
				default:
					return new DraggingState();
			}
		}
	}
	
	class SittingOnTableState : FSMState<OnSnapBehaviour>
	{
		public override void Init()
		{
			owner.selectable.selectedEvent += OnSelected;
		}
		
		public override void Close()
		{
			owner.selectable.selectedEvent -= OnSelected;
			
			if (!!owner.WiggleOnTableSequence)
			{
				owner.WiggleOnTableSequence.StopAll();
			}
		}
		
		void OnSelected() 
		{
			owner.state.ChangeState(new DraggingState());
		}
		
		public override void Update()
		{
			// Only do this if it is uncooked
			if (!owner.IsCookedAtAll() && owner.WiggleOnTableSequence != null)
			{
				if (!owner.WiggleOnTableSequence.IsPlaying)
				{
					owner.WiggleOnTableSequence.Play();
				}
				
			}
		}
	}
}
