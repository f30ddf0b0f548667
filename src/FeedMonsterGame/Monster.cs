/*
 * Drives the monster's reactions with a state machine whose states each play one animation
 * sequence. While waiting, it watches the dragged food item. Within the collider radius, it
 * switches to an excited loop if the item is well cooked or a frown loop if not, and those loops
 * drop back to waiting when the item leaves or its cooked state flips. Food landing on the plate,
 * or a click on the monster, leads to a one-shot excited or frown reaction, or to eating. Eating
 * plays the eat sequence, reports a win and tells the plated item it is being eaten. Each one-shot
 * state returns to waiting when its sequence ends.
 */
using UnityEngine;

namespace FeedMonsterGame
{
	[RequireComponent(typeof(CircleCollider2D))]
	public class Monster : MonoBehaviour {
		
		FiniteStateMachine<Monster> state;
		
		EventDelegate onClickEvent;
		
		// Cached references
		Transform cachedTransform;

		public Sequence WaitingSequence;
		public Sequence SpazzAtSmellLoopSequence;
		public Sequence SpazzAtPlateSequence;
		public Sequence FrownAtSmellLoopSequence;
		public Sequence FrownAtPlateSequence;
		public Sequence EatingSequence;
		
		CircleCollider2D circleCollider;
		public float Radius
		{
			get 
			{
				return circleCollider.radius;
			}
		}
		
		// Use this for initialization
		void Awake () {
			
			cachedTransform = transform;
			// Radius reads this collider, so it must exist before any range test; RequireComponent
			// ensures it does.
			circleCollider = GetComponent<CircleCollider2D>();
			
			state = new FiniteStateMachine<Monster>(this);
			state.ChangeState(new WaitingState());
		}
		
		void Start()
		{
			// Registered in Start rather than Awake because the manager sets its instance in its
			// own Awake, which Unity runs before any Start.
			FeedMonsterGameManager.instance.monster = this;
		}
		// Update is called once per frame
		void Update () {
			state.Update();
		}
		
		void OnMouseDown()
		{
			onClickEvent.Raise();
			// A click raises the click event first, then may start eating or frowning at what is
			// on the plate.
			DetermineWhetherToEatFood();
		}
		
		public void ItemLandedOnPlate()
		{
			// Plate arrivals are ignored unless the monster is idle, so an active reaction or meal
			// is not cut short.
			if (state.State.GetType() == typeof(WaitingState))
			{
				ReactToItemsOnPlate();
			}
		}

		void ReactToItemsOnPlate()
		{
			if (FeedMonsterGameManager.instance.currentItemOnPlate != null)
			{
				if (FeedMonsterGameManager.instance.currentItemOnPlate.IsWellCooked())
				{
					state.ChangeState(new SpazzingAtPlateState());
				}
				else
				{
					state.ChangeState(new FrowningAtPlateState());
				}
			}
		}

		public void DetermineWhetherToEatFood()
		{
			// Ignored while already eating. An empty plate changes nothing, and a plate item that
			// is not well cooked gets a frown instead.
			if (!IsEating())
			{
				var snapBehaviour = FeedMonsterGameManager.instance.currentItemOnPlate;
				if (!!snapBehaviour)
				{
					if (snapBehaviour.IsWellCooked())
					{
						state.ChangeState(new EatingState());
					}
					else
					{
						state.ChangeState(new FrowningAtPlateState());
					}
				}
			}
		}
		
		bool IsEating()
		{
			return state.State.GetType() == typeof(EatingState);
		}
		
		public bool TestInRange(Transform t)
		{
			// Measured from the monster's own position and strict, so a point exactly at the
			// radius is out of range.
			return MathHelper.Distance2D(t.position, transform.position) < Radius;
		}
		
		OnSnapBehaviour GetFoodItemNearFaceOrOnPlate()
		{
			OnSnapBehaviour obj = null;
			
			// Only the item currently being dragged is checked. The result is null when nothing is
			// dragged or the item is at least a radius away.
			if (FeedMonsterGameManager.instance.currentDraggingItem != null)
			{
				if (MathHelper.Distance2D(FeedMonsterGameManager.instance.currentDraggingItem.cachedTransform.position,
				    cachedTransform.position) < Radius)
				{
					obj = FeedMonsterGameManager.instance.currentDraggingItem;
				}
			}
			return obj;
		}
	

		class WaitingState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.WaitingSequence.Play();
			}
			
			public override void Close()
			{
				owner.WaitingSequence.Stop();
			}
			
			public override void Update()
			{
				ReactToItemsNearFace();
			}
			
			void ReactToItemsNearFace()
			{
				var obj = owner.GetFoodItemNearFaceOrOnPlate();
				
				if (obj != null)
				{
					if (obj.IsWellCooked()) 
					{
						owner.state.ChangeState(new SpazzingState());
					}
					else
					{
						owner.state.ChangeState(new FrowningAtSmellState());
					}
				}
			}
		}
		
		class EatingState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.EatingSequence.Play();
				
				// The win is reported as soon as eating starts, tagged with the manager's page
				// name.
				AnalyticsEvents.GameWin(FeedMonsterGameManager.instance.pageName);
				

				OnSnapBehaviour o = FeedMonsterGameManager.instance.currentItemOnPlate; 
				if (!!o)
				{
					o.SetBeingEaten();
				}
			}
			
			public override void Update()
			{
				// Eating has no exit other than its sequence finishing, after which the monster
				// waits again.
				if (!owner.EatingSequence.IsPlaying)
				{
					owner.state.ChangeState(new WaitingState());
				}
			}
		}
		
		class SpazzingState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.SpazzAtSmellLoopSequence.Play();
			}
			public override void Update()
			{

				var foodNearby = owner.GetFoodItemNearFaceOrOnPlate();

				// Leaves the excited loop once the dragged item moves away or is no longer well
				// cooked.
				if (foodNearby == null || !foodNearby.IsWellCooked())
				{
					owner.state.ChangeState(new WaitingState());
				}
			}

			public override void Close()
			{
				owner.SpazzAtSmellLoopSequence.Stop();
			}

			bool IsGoodFoodStillPresent()
			{
				var obj = owner.GetFoodItemNearFaceOrOnPlate();
				
				if (obj != null)
				{
					if (obj.IsWellCooked())
					{
						return true;
					}
				}
				return false;
			}
		}
		
		class FrowningAtSmellState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.FrownAtSmellLoopSequence.Play();
			}
			public override void Update()
			{
				var foodNearby = owner.GetFoodItemNearFaceOrOnPlate();
				
				// Mirror of the excited loop: the frown ends once the item leaves or becomes well
				// cooked.
				if (foodNearby == null || foodNearby.IsWellCooked())
				{
					owner.state.ChangeState(new WaitingState());
				}
			}
			public override void Close()
			{
				owner.FrownAtSmellLoopSequence.Stop();
			}
		}

		class FrowningAtPlateState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.FrownAtPlateSequence.Play();
			}
			public override void Update()
			{
				// One-shot reaction that waits for the plate frown sequence to finish, then
				// returns to waiting.
				if (!owner.FrownAtPlateSequence.IsPlaying)
				{
					owner.state.ChangeState(new WaitingState());
				}
			}
			public override void Close()
			{
				owner.FrownAtPlateSequence.Stop();
			}
		}
		
		class SpazzingAtPlateState : FSMState<Monster>
		{
			public override void Init()
			{
				owner.SpazzAtPlateSequence.Play();
			}
			public override void Update()
			{
				if (!owner.SpazzAtPlateSequence.IsPlaying)
				{
					owner.state.ChangeState(new WaitingState());
				}
			}
			public override void Close()
			{
				owner.SpazzAtPlateSequence.Stop();
			}
		}
	}
}
