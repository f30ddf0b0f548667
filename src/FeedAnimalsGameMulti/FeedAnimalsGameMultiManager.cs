/*
 * Runs a drag-and-feed matching game in which each food item can be fed to one or more animal
 * spots. Ticking Init in the inspector (the component also runs in edit mode) makes Update call
 * Initialize. Initialize rebuilds matchPairs from animalsToInit and matchSetsToInit by finding or
 * creating children under "spots" and "dragItems", then wires each item's SnapToSpot right and
 * wrong spots. During play, items raise MatchEvent and MisMatchEvent through Events.instance. The
 * handlers play the animal's sequences, score one point per fed item, and start victory once the
 * score reaches the number of pairs, either at once or after a timer that Update counts down.
 */
using UnityEngine;
using System.Collections.Generic;

using GameBasics;

namespace FeedAnimalsGameMulti
{
	[ExecuteInEditMode]
	public class FeedAnimalsGameMultiManager : MonoBehaviour
	{
		
		public Sequence victorySequence;
		public bool playMatchSequenceOnVictory = false;
		public bool useScrollBar = false;

		private int score = 0;
		/// <summary>
		/// Set in Awake, so it refers to the last manager that woke.
		/// </summary>
		public static FeedAnimalsGameMultiManager instance;



		public bool waitTimeBeforeVictorySequence = false;
		public float timeToWaitForVictory = 0.0f;
		public bool useLastMatchSequenceDurationForTime;
		/// <summary>
		/// Time left on the longest match sequence started so far. Update lowers it every frame,
		/// and OnMatchEvent raises it when a new sequence is longer. Example: 1 s left of an
		/// earlier 3 s sequence, then a new 2 s sequence, gives 2 s. It may drop below zero, and
		/// any new length beats that.
		/// </summary>
		private float currentTimeToWait = 0;


		/// <summary>
		/// True between OnVictory and PlayVictory when a delay is used; victoryTimer holds the
		/// seconds left while it is set.
		/// </summary>
		private bool waitingForVictory = false;
		private float victoryTimer = 0.0f;
		
		
		#region Initialization
		
		/// <summary>
		/// Inspector toggle: when it is set, Update runs Initialize once and clears it.
		/// </summary>
		public bool Init = false;
		public List<AnimalToInit> animalsToInit = new List<AnimalToInit>();
		public List<MatchSetToInit> matchSetsToInit = new List<MatchSetToInit>();
		
		
		#endregion
		
		/// <summary>
		/// Initialize clears and refills this list, and its count is the score needed for victory.
		/// </summary>
		public List<MatchPair> matchPairs = new List<MatchPair>();
		
		/// <summary>
		/// Sent to AnalyticsEvents.GameWin when victory plays.
		/// </summary>
		public string pageName = "FeedAnimalsGame";
		
		/// <summary>
		/// Adds each animal's food sequence to its spot's eatSequences list. This happens only
		/// here, so pairs that Initialize rebuilds later in the same session are not added until
		/// the next Awake.
		/// </summary>
		void Awake()
		{
			instance = this;
			
			foreach(MatchPair matchPair in matchPairs)
			{
				foreach(AnimalMatch animal in matchPair.animals)
				{
					animal.spot.eatSequences.Add(animal.foodMatchSequence);
				}
			}
		}
		
		void Start()
		{
		}
		
		void Update()
		{

			// Runs every frame, whether or not a victory is pending.
			this.currentTimeToWait -= Time.deltaTime;
			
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
		
		/// <summary>
		/// Finds the pair whose item was dropped, then the first animal in it whose spot was hit
		/// and is not eating. hasSnapped is set even when no animal is free. The item is hidden and
		/// a point is scored only when an animal is found, so a drop on a busy spot neither scores
		/// nor uses up the item.
		/// </summary>
		private void OnMatchEvent(MatchEvent e)
		{
			AnimalMatch matchToPlay = null;
			Sequence sequenceToPlay = null;
			foreach(MatchPair matchPair in matchPairs)
			{
				if(e.matchItem == matchPair.itemToSnap)
				{
					matchPair.hasSnapped = true;
					foreach(AnimalMatch match in matchPair.animals)
					{
						if(match.spot.transform == e.spot && !match.spot.IsCurrentlyEating())
						{
							matchToPlay = match;
							sequenceToPlay = match.foodMatchSequence;
							break;
						}
					}
					
					float timeToAdd = 0f;
					
					if(sequenceToPlay)
					{
						timeToAdd = sequenceToPlay.GetLengthInSeconds();
					}
					
					var longestTime = timeToAdd;
					if(longestTime > this.currentTimeToWait)
					{
						this.currentTimeToWait = longestTime;
					}
					// Only the first pair holding this item is handled.
					break;
				}
			}
			
			if(matchToPlay != null)
			{
				// Deactivating the item runs its OnSnapBehaviour.OnDisable, so the item raises no
				// further events.
				e.matchItem.gameObject.SetActive(false);
				score++;
				// Example: with three pairs, the third successful feed starts victory.
				if(score >= this.matchPairs.Count)
				{
					OnVictory();
					if(playMatchSequenceOnVictory)
					{
						if(sequenceToPlay){
							sequenceToPlay.Play();
						}
						
						// OnVictory has just set victoryTimer to timeToWaitForVictory. This
						// replaces it with the remaining match-sequence time, so victory starts
						// when the longest running feed sequence ends.
						if(this.waitTimeBeforeVictorySequence && this.useLastMatchSequenceDurationForTime)
						{
							this.victoryTimer = this.currentTimeToWait;
						}
					}
				}
				else if(sequenceToPlay)
				{
					sequenceToPlay.Play();
				}
			}
		}
		
		/// <summary>
		/// Finds the spot that was wrongly hit and plays its mis-match sequence unless the spot is
		/// eating. The break ends only the inner loop. The sequence comes from the spot itself, so
		/// a spot listed in several pairs gives the same sequence, and it is played once after the
		/// search.
		/// </summary>
		private void OnMisMatchEvent(MisMatchEvent e)
		{
			Sequence matchSequenceToPlay = null;
			
			foreach(MatchPair matchPair in matchPairs)
			{
				foreach(AnimalMatch match in matchPair.animals)
				{
					if(e.wrongSpot == match.spot.transform)
					{
						
						if(!match.spot.IsCurrentlyEating())
						{
							matchSequenceToPlay = match.spot.animalMisMatchSequence;
						}
						break;
					}
				}
			}
			
			if(matchSequenceToPlay)
			{
				matchSequenceToPlay.Play();
			}
		}
		
		#endregion
		
		/// <summary>
		/// Either plays victory now or arms the countdown that Update checks each frame.
		/// </summary>
		void OnVictory()
		{
			Debug.Log("playing victory");
			if(!this.waitTimeBeforeVictorySequence)
			{
				PlayVictory();
			}
			else
			{
				this.waitingForVictory = true;
				this.victoryTimer = this.timeToWaitForVictory;
			}
		}
		
		/// <summary>
		/// Plays the optional victory sequence and reports the win under pageName.
		/// </summary>
		void PlayVictory()
		{
			if(victorySequence){
				victorySequence.Play();
			}
			
			AnalyticsEvents.GameWin(this.pageName);
		}
		
		/// <summary>
		/// Spots must be built before match sets, because InitializeMatchSets looks up animals by
		/// child name under spots. The drag and SnapToSpot wiring runs last, over the finished
		/// pairs.
		/// </summary>
		void Initialize()
		{
			matchPairs.Clear();
			int counter = 0;
			GameBasics.ScrollBar scrollBar = null;
			var dragItemsParent = transform.FindChild("dragItems");
			if(dragItemsParent == null){
				dragItemsParent = new GameObject("dragItems").transform;
				dragItemsParent.parent = transform;
				dragItemsParent.localPosition = new Vector3(0,0,0);
				dragItemsParent.localScale = new Vector3(1,1,1);
				// Scroll components are added when the parent is created here; an existing
				// parent without a ScrollBar gets them below.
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
				scrollBar = dragItemsParent.GetComponent<ScrollBar>();
				if(scrollBar == null) {
					scrollBar = dragItemsParent.gameObject.AddComponent<ScrollBar>();
					var scrollArea = dragItemsParent.GetComponent<ScrollBarArea>();
					if(scrollArea == null) {
						var dragItemsCollider = dragItemsParent.gameObject.AddComponent<BoxCollider2D>();
						dragItemsCollider.size = new Vector2(24,3);
						scrollArea = dragItemsParent.gameObject.AddComponent<ScrollBarArea>();
						dragItemsParent.gameObject.AddComponent<Selectable>();
					}
					scrollArea.scrollBar = scrollBar;
				}
			}
			
			var spotParent = transform.FindChild("spots");
			if(spotParent == null){
				spotParent = new GameObject("spots").transform;
				spotParent.parent = transform;
				spotParent.localPosition = new Vector3(0,0,0);
				spotParent.localScale = new Vector3(1,1,1);
			}
			
			InitializeAnimals(spotParent);
			InitializeMatchSets(dragItemsParent, spotParent);
			
			// When useScrollBar is set, scrollBar was found or created above, so it is not null
			// here.
			foreach(MatchPair matchPair in matchPairs)
			{
				if(useScrollBar) {
					// Runs on every rebuild; existing items keep their ScrollItem or
					// DragWithMouse instead of getting another one.
					var scrollItem = matchPair.itemToSnap.gameObject.EnsureComponentB<ScrollItem>();
					if(!scrollBar.scrollItems.Contains(scrollItem)) {
						scrollBar.scrollItems.Add(scrollItem);
					}
				} else if(matchPair.itemToSnap.GetComponent<DragWithMouse>() == null) {
					matchPair.itemToSnap.gameObject.AddComponent<DragWithMouse>();
				}
			}
			
			// An item's right spots are its own pair's animal spots, and its wrong spots are every
			// spot of every other pair. Example: with pairs A(cat) and B(dog, cow), A's item gets
			// dog and cow as wrong spots and B's item gets cat.
			foreach(MatchPair matchPair in matchPairs)
			{
				// Assumes the item carries SnapToSpot; items created by InitializeMatchSets get
				// one.
				var snapToSpot = matchPair.itemToSnap.GetComponent<SnapToSpot>();
				
				foreach(AnimalMatch match in matchPair.animals)
				{
					snapToSpot.otherRightSpots.Add(match.spot.transform);	
				}
				
				
				snapToSpot.wrongSpots.Clear();
				foreach(MatchPair otherPair in matchPairs)
				{
					if(otherPair != matchPair)
					{
						foreach(AnimalMatch match in otherPair.animals)
						{
							snapToSpot.wrongSpots.Add(match.spot.transform);	
						}
					}
				}
				
				
			}
		}
		
		/// <summary>
		/// Finds or creates one child of spotsParent per AnimalToInit, matched by name, and sets
		/// its mis-match sequence. New spots go at x = 4 × index, y = -5, z = 1. The index also
		/// counts reused spots, so the third entry lands at (8, -5, 1) even when the first two
		/// already existed.
		/// </summary>
		void InitializeAnimals(Transform spotsParent)
		{
			var counter = 0;
			foreach(AnimalToInit animalToInit in animalsToInit)
			{
				var animalName = animalToInit.animalName;
				AnimalSpot spotComponent;
				Transform spotObject = null;
				foreach(Transform spot in spotsParent)
				{
					if(spot.name == animalName) 
					{
						spotObject = spot;
						break;
					}
				}
				
				if(spotObject == null){
					spotObject = new GameObject(animalName).transform;
					spotObject.parent = spotsParent;
					spotObject.localScale = new Vector3(1,1,1);
					spotObject.localPosition = new Vector3(4*counter,-5,1);
					spotComponent = spotObject.gameObject.AddComponent<AnimalSpot>();
				}
				else
				{
					// A reused spot keeps its position and its existing AnimalSpot.
					spotComponent = spotObject.GetComponent<AnimalSpot>();	
				}
				
				spotComponent.animalMisMatchSequence = animalToInit.animalMisMatchSequence;
				counter++;
			}
		}
		
		/// <summary>
		/// Finds or creates one drag item per match set, named after its sprite, and builds a
		/// MatchPair from the animals found under spotsParent. Missing animals are logged and
		/// skipped, but the pair is still added and still counts toward the victory total.
		/// </summary>
		void InitializeMatchSets(Transform dragItemsParent, Transform spotsParent)
		{
			var counter = 0;
			foreach(MatchSetToInit matchSetToInit in matchSetsToInit)
			{
				Transform dragItemObject = null;
				// There is no break, so if several children share the name, the last one is used.
				foreach(Transform dragItem in dragItemsParent)
				{
					if(dragItem.name == matchSetToInit.sprite.name)
					{
						dragItemObject = dragItem;
					}
				}
				
				if(dragItemObject == null){
					dragItemObject = new GameObject(matchSetToInit.sprite.name).transform;
					dragItemObject.parent = dragItemsParent;
					dragItemObject.localScale = new Vector3(1,1,1);
					// New items form a row at x = 4 × index and z = -1; the second one sits at (4,
					// 0, -1).
					dragItemObject.localPosition = new Vector3(4*counter,0,-1);
					
					dragItemObject.gameObject.AddComponent<Selectable>();
					dragItemObject.gameObject.AddComponent<Jiggle>();
					dragItemObject.gameObject.AddComponent<SnapToSpot>();
					dragItemObject.gameObject.AddComponent<OnSnapBehaviour>();
					
					var spriteRenderer = dragItemObject.gameObject.AddComponent<SpriteRenderer>();
					spriteRenderer.sprite = matchSetToInit.sprite;
					
					// Added after the SpriteRenderer so Unity sizes the collider to the sprite's
					// bounds.
					dragItemObject.gameObject.AddComponent<BoxCollider2D>();
				}
				
				List<AnimalMatch> animals = new List<AnimalMatch>();
				foreach(AnimalMatchToInit animalMatchToInit in matchSetToInit.animals)
				{
					Transform spotObject = null;
					AnimalSpot spotComponent = null;
					var animalName = animalMatchToInit.animalName;
					
					foreach(Transform spot in spotsParent)
					{
						if(spot.name == animalName) 
						{
							spotObject = spot;
							break;
						}
					}
					
					if(spotObject == null){
						Debug.LogError("Could not find animal " + animalName + " for match set " + dragItemObject.name);
						continue;
					}
					
					spotComponent = spotObject.GetComponent<AnimalSpot>();
					
					animals.Add(new AnimalMatch(spotComponent, animalMatchToInit.FoodMatchSequence));
					
				}
				
				matchPairs.Add(new MatchPair(dragItemObject, animals));
				counter++;
			}
		}
	}
}
