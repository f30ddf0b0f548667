/*
 * Controls one draggable food item. It caches its components and starting transform and runs a
 * per-item state machine that starts on the table. It tracks how cooked the item is and
 * cross-fades from the raw to the cooked sprite once the item passes the well-cooked mark. It also
 * links the item to a snap area and back, moves it to and from the pot's depth, and resets it for
 * respawn. Awake must run its three setup steps in order, because the default state uses the state
 * machine and faders made first.
 */
using UnityEngine;

namespace FeedMonsterGame
{
	public class OnSnapBehaviour : MonoBehaviour {

		const float rawSpriteFadeDelay = .5f;

		[System.NonSerialized]
		public GameBasics.Selectable selectable;
		[System.NonSerialized]
		public GameBasics.DragWithMouse dragWithMouse;
		
		// Cached objects
		[System.NonSerialized]
		public Transform cachedTransform;
		
		Transform originalParent;
		Vector3 originalLocalScale;
		Quaternion originalRotation;
		Vector3 originalPosition;
		
		public FiniteStateMachine<OnSnapBehaviour> state;

		public bool fadingToCooked;
		public float fadeAmount;
		public bool wellCooked;
		public float cookedAmount;

		[System.NonSerialized]
		public SnapArea currentSnapArea;
		[System.NonSerialized]
		public Vector3 lastSafePosition;
		
		public float moveSpeed = 20f;
		public Vector3 respawnOffset = new Vector3(-10f, 0f, 0f);
		
		public Sequence WiggleOnTableSequence;
		public Sequence WiggleInHandSequence;
		
		public float CookedAmount
		{
			get { return cookedAmount;}
			set 
			{ 
				// Values above 1 are clamped to 1. Crossing 0.5 for the first time marks the item
				// well cooked and starts the sprite fade, and nothing in this setter undoes it.
				cookedAmount = Mathf.Min(value, 1f);
				
				if (!wellCooked)
				{
					if (cookedAmount > .5f)
					{
						BecomeWellCoooked();
					}
				}
			}
		}
		
		public GameObject cookedObject;
		public GameObject rawObject;
		GameBasics.OpacityFader cookedSpriteFader;
		GameBasics.OpacityFader rawSpriteFader;

		public void ReturnFromPotZLevel() 
		{
			// Only z changes: the item keeps its x and y while its depth returns to the starting
			// z.
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, originalPosition.z);
		}
		
		public void GoToPotZLevel() 
		{
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, FeedMonsterGameManager.instance.inPotZPositionTarget.position.z);
		}
		
		void Awake() {

			CacheObjects();
			CacheTransformData();
			SetDefaultState();
		}

		void CacheObjects()
		{
			state = new FiniteStateMachine<OnSnapBehaviour>(this);
			
			selectable = GetComponent<GameBasics.Selectable>();
			dragWithMouse = GetComponent<GameBasics.DragWithMouse>();
			cachedTransform = transform;
			
			// Both sprite children must be assigned before Awake, since a fader is added to each.
			cookedSpriteFader = cookedObject.AddComponent<GameBasics.OpacityFader>();
			rawSpriteFader = rawObject.AddComponent<GameBasics.OpacityFader>();
			
		}
		
		void CacheTransformData()
		{
			originalParent = cachedTransform.parent;
			originalLocalScale = cachedTransform.localScale;
			originalRotation = cachedTransform.rotation;
			originalPosition = cachedTransform.position;
		}

		// Default states
		void SetDefaultState()
		{
			state.ChangeState(new SittingOnTableState());
			
			// After ResetTransform, this is the original position.
			lastSafePosition = cachedTransform.position;
			
			cookedSpriteFader.SetAlpha(0f);
			rawSpriteFader.SetAlpha(1f);
			selectable.enabled = true;
			dragWithMouse.enabled = true;
			
			fadingToCooked = false;
			fadeAmount = 0f;
			wellCooked = false;
			cookedAmount = 0f;
		}

		// Update is called once per frame
		void Update () {

			state.Update();

			if (fadingToCooked)
			{
				fadeAmount += Time.deltaTime;
				cookedSpriteFader.SetAlpha(fadeAmount);  
				// Raw alpha is 1.5 minus the cooked alpha, so the raw value stays at or above 1
				// for the first half second. At 0.5 s cooked is 0.5 and raw 1.0, at 1.0 s cooked
				// is 1 and raw 0.5, and the fade stops after 1.5 s.
				rawSpriteFader.SetAlpha(1.5f - fadeAmount);  
				
				if (fadeAmount > 1.5f) 
				{
					fadingToCooked = false;
				}
			}
		}
		
		void BecomeWellCoooked()
		{
			wellCooked = true;
			fadingToCooked = true;
		}
		
		public void Disappear()
		{
			ResetTransform();
			SetDefaultState();
			
			// The safe position was recorded before this offset. With the default offset, an item
			// that started at (0, -4, 0) waits at (-10, -4, 0) but still treats (0, -4, 0) as
			// safe.
			cachedTransform.position += respawnOffset;
			
			// Overrides the table state that SetDefaultState just entered.
			state.ChangeState(new WaitingToRespawnState());
		}
		
		public void Respawn()
		{
			state.ChangeState(new ReturningToSafePositionState());
		}

		void ResetTransform()
		{
			cachedTransform.parent = originalParent;
			cachedTransform.localScale = originalLocalScale;
			cachedTransform.rotation = originalRotation;
			cachedTransform.position = originalPosition;
		}
		
		public void SnapToArea(SnapArea snapArea)
		{
			currentSnapArea = snapArea;

			snapArea.objectCurrentlySnapped = this;
			cachedTransform.position = MathHelper.Snap2D(cachedTransform.position, snapArea.cachedTransform.position);
			
			// Lets the manager hand timer control to this area when it affects the timer.
			FeedMonsterGameManager.instance.SnapAreaSnapped(snapArea);
			
			if (snapArea.reparentTransform != null)
			{
				cachedTransform.parent = snapArea.reparentTransform;
			}
		}
		
		public void DetachFromSnapArea()
		{
			currentSnapArea.objectCurrentlySnapped = null;
			// The manager is notified while currentSnapArea still names the area, because it
			// compares against its timer controller.
			FeedMonsterGameManager.instance.SnapAreaUnsnapped(currentSnapArea);
			currentSnapArea = null;
			
			cachedTransform.parent = originalParent;
			cachedTransform.localScale = originalLocalScale;
			// Position is left where it is; only parent, scale and rotation are restored.
			cachedTransform.rotation = originalRotation;
		}

		public void SetBeingEaten()
		{
			state.ChangeState(new BeingEatenState());
		}

		public bool IsWellCooked()
		{
			return wellCooked;
		}

		public bool IsCookedAtAll()
		{
			// True after any cooking at all, well below the 0.5 well-cooked mark. The table and
			// hand wiggles stop once this holds.
			return cookedAmount > 0f;
		}
	}
}
