/*
 * Runs a single-spot feeding game in which good items snap to babySpot and score, while bad items
 * treat babySpot as a wrong spot. Ticking Init makes Update call Initialize, which finds or
 * creates the items under dragItems and the babySpot child. This namespace's OnSnapBehaviour
 * raises the MatchEvent and MisMatchEvent declared here. Victory comes when the score reaches the
 * number of good sprites, unless ignoreVicrory is set, and may wait for a delay counted down in
 * Update.
 */
using UnityEngine;
using System.Collections.Generic;

using GameBasics;

namespace FeedBabyGame
{
	public class MatchEvent : GameEvent
	{
		public Transform matchItem;
	}
	
	public class MisMatchEvent : GameEvent
	{
		public Transform wrongSpot;
	}
	
	[ExecuteInEditMode]
	public class FeedBabyGameManager : MonoBehaviour
	{
		public bool disableOnWrongSnapInit = false;
		public Sequence matchSequence, mismatchSequence, victorySequence;
		public bool playMatchSequenceOnVictory = false;
		public bool useScrollBar = false;
		public Transform babySpot;

		private int score = 0;
		
		public bool waitTimeBeforeVictorySequence = false;
		public float timeToWaitForVictory = 0.0f;
		public bool useLastMatchSequenceDurationForTime;

		private bool waitingForVictory = false;
		private float victoryTimer = 0.0f;
		
		#region Initialization
		
		public bool Init = false;
		public List<Sprite> badItemsToInit = new List<Sprite>();
		public List<Sprite> goodItemsToInit = new List<Sprite>();
		/// <summary>
		/// When set, victory never fires, and matches from items not in myDragables play no
		/// sequence.
		/// </summary>
		public bool ignoreVicrory = false;
		/// <summary>
		/// Copied into each item's SnapToSpot.maxDistance on every Initialize.
		/// </summary>
		public float maxDistanceToInit = 7f;
		
		#endregion

		public List<Transform> myDragables = new List<Transform>();

		/// <summary>
		/// Fills myDragables with the direct children of dragItems unless the inspector already
		/// lists some; the dragItems child must then exist.
		/// </summary>
		void Start() {
			if(this.myDragables.Count != 0) return;
			var allDrag = transform.FindChild("dragItems").GetComponentsInDirectChildren<Transform>();
			this.myDragables = new List<Transform>(allDrag);
		}

		void Update()
		{
			if(waitingForVictory)
			{
				victoryTimer -= Time.deltaTime;
				
				if(victoryTimer <= 0f)
				{
					waitingForVictory = false;
					PlayVictory();
				}
			}
				
			if(Init) {
				Initialize();
				Init = false;
			}
		}


		#region "Events"
		
		void OnEnable()
		{
			Events.instance.AddListener<MatchEvent>(OnMatchEvent);
			Events.instance.AddListener<MisMatchEvent>(OnMisMatchEvent);
		}
		
		void OnDisable()
		{
			Events.instance.RemoveListener<MatchEvent>(OnMatchEvent);
			Events.instance.RemoveListener<MisMatchEvent>(OnMisMatchEvent);
		}
		
		private void OnMatchEvent(MatchEvent e)
		{
			// Scored before the filter below, so filtered items still add to the score.
			this.score++;
			if(this.ignoreVicrory && !this.myDragables.Contains(e.matchItem)) return;
			// Example: with three good sprites, the third counted match starts victory.
			if(score >= goodItemsToInit.Count && !this.ignoreVicrory)
			{
				OnVictory();
				if(playMatchSequenceOnVictory && matchSequence)
				{
					matchSequence.Play();
					
					if(waitTimeBeforeVictorySequence && useLastMatchSequenceDurationForTime)
					{
						// Replaces the delay OnVictory just set, so victory waits for the match
						// sequence's frame count divided by its frame rate.
						victoryTimer = matchSequence.durationInFrames/matchSequence.frameRate;
					}
				}
			}
			else if(matchSequence)
			{
				matchSequence.Play();
			}
		}
		
		private void OnMisMatchEvent(MisMatchEvent e)
		{
			if(mismatchSequence)
			{
				mismatchSequence.Play();
			}
		}
		
		#endregion
		
		void OnVictory()
		{
			Debug.Log("playing victory");
			if(!waitTimeBeforeVictorySequence)
			{
				PlayVictory();
			}
			else
			{
				waitingForVictory = true;
				victoryTimer = timeToWaitForVictory;
			}
		}
		
		void PlayVictory()
		{
			if(victorySequence){
				victorySequence.Play();
			}
			
			AnalyticsEvents.GameWin("FeedBaby");
		}
		
		/// <summary>
		/// Nothing is cleared here; existing items are reused by name and re-wired. One counter
		/// runs across the good items and then the bad ones, so with two good items the first new
		/// bad item goes at x = 8.
		/// </summary>
		void Initialize()
		{
			int counter = 0;
			GameBasics.ScrollBar scrollBar = null;
			var dragItemsParent = transform.FindChild("dragItems");
			if(dragItemsParent == null){
				dragItemsParent = new GameObject("dragItems").transform;
				dragItemsParent.parent = transform;
				dragItemsParent.localPosition = new Vector3(0,0,0);
				dragItemsParent.localScale = new Vector3(1,1,1);
				if(useScrollBar) {
					var dragItemsCollider = dragItemsParent.gameObject.AddComponent<BoxCollider2D>();
					dragItemsCollider.size = new Vector2(24,3);
					
					var scrollArea = dragItemsParent.gameObject.AddComponent<ScrollBarArea>();
					
					dragItemsParent.gameObject.AddComponent<Selectable>();
					scrollBar = dragItemsParent.gameObject.AddComponent<ScrollBar>();
					scrollArea.scrollBar = scrollBar;
				}
			}
			else if(useScrollBar) {
				scrollBar = dragItemsParent.gameObject.EnsureComponentB<ScrollBar>();
			}
			
			babySpot = transform.FindChild("babySpot");
			if(babySpot == null){
				babySpot = new GameObject("babySpot").transform;
				babySpot.parent = transform;
				babySpot.localPosition = new Vector3(0,0,0);
				babySpot.localScale = new Vector3(1,1,1);
			}
			
			
			
			foreach(Sprite initSprite in goodItemsToInit)
			{	
				
				Transform dragObject = InitGetDragObject(initSprite, dragItemsParent, scrollBar, counter);
	
				// Good items take babySpot as their right spot.
				dragObject.GetComponent<SnapToSpot>().spot = babySpot;
				dragObject.GetComponent<SnapToSpot>().maxDistance = maxDistanceToInit;
				
				counter++;
			}
			foreach(Sprite initSprite in badItemsToInit)
			{	
				
				Transform dragObject = InitGetDragObject(initSprite, dragItemsParent, scrollBar, counter);
	
				// Bad items get babySpot as their only wrong spot.
				dragObject.GetComponent<SnapToSpot>().wrongSpots.Clear();
				dragObject.GetComponent<SnapToSpot>().wrongSpots.Add(babySpot);
				dragObject.GetComponent<SnapToSpot>().maxDistance = maxDistanceToInit;
				
				counter++;
			}
			
		}
		
		
		/// <summary>
		/// Returns the child named after the sprite (the last one if several match) or creates it.
		/// Only new items get components, the disableOnWrongSnap flag and scroll registration; a
		/// reused item is returned unchanged.
		/// </summary>
		Transform InitGetDragObject(Sprite initSprite, Transform parentTransform, ScrollBar scrollBar, int counter){
			Transform dragObject = null;
			foreach(Transform dragItem in parentTransform)
			{
				if(dragItem.name == initSprite.name)
				{
					dragObject = dragItem;
				}
			}
			
			if(dragObject == null){
				dragObject = new GameObject(initSprite.name).transform;
				dragObject.parent = parentTransform;
				dragObject.localScale = new Vector3(1,1,1);
				dragObject.localPosition = new Vector3(4*counter,0,-1);
				
				dragObject.gameObject.AddComponent<Selectable>();
				dragObject.gameObject.AddComponent<Jiggle>();
				dragObject.gameObject.AddComponent<SnapToSpot>();
				OnSnapBehaviour onSnapBehaviour = dragObject.gameObject.AddComponent<OnSnapBehaviour>();
				if(disableOnWrongSnapInit)
				{
					onSnapBehaviour.disableOnWrongSnap = true;
				}
				
				var spriteRenderer = dragObject.gameObject.AddComponent<SpriteRenderer>();
				spriteRenderer.sprite = initSprite;
				
				dragObject.gameObject.AddComponent<BoxCollider2D>();
				if(useScrollBar) {
					var scrollItemComponent = dragObject.gameObject.AddComponent<ScrollItem>();
					// scrollBar is not null here, because Initialize finds or creates it whenever
					// useScrollBar is set.
					scrollBar.scrollItems.Add(scrollItemComponent);
					
				} else {
					
					dragObject.gameObject.AddComponent<DragWithMouse>();
				}
			}
			return dragObject;
		}
	}
}
