/*
 * Builds and runs a drag-and-snap matching puzzle. Because the class runs in edit mode, ticking
 * Init makes the next Update call Initialize once. Initialize finds or creates the "dragItems" and
 * "spots" children and pairs one draggable item with one target spot for each sprite, matching
 * them by name. Each item's SnapToSpot gets its own spot as the right one and every other pair's
 * spot as a wrong one. While enabled, the manager listens on Events.instance for matches and
 * mismatches, counts the matches for this puzzle and raises victory once every pair is matched.
 */
using UnityEngine;
using UniRx;
using System.Collections.Generic;
using GameBasics;

namespace PuzzleGame
{
	[ExecuteInEditMode]
	public class PuzzleGameManager : MonoBehaviour
	{
		public List<Sprite> spritesToInit = new List<Sprite> ();
		public List<MatchPair> matchPairs = new List<MatchPair> ();
		public Sequence mismatchSequence;
		public Sequence matchSequence;
		public Sequence victorySequence;
		public bool playMatchSequenceOnVictory;
		public bool useScrollBar;
		/// <summary>
		/// Receives the GameObject's instance ID once, on victory, and then completes, so
		/// subscribers see one value followed by completion.
		/// </summary>
		public Subject<int> victoryEvent = new Subject<int>();

		/// <summary>
		/// Number of matches received for this puzzle, compared against matchPairs.Count.
		/// </summary>
		private int score = 0;
		public bool Init = false;

		void Start ()
		{
		}

		void Update ()
		{
			// Init works as an inspector toggle, and it is cleared here so each tick rebuilds the
			// puzzle only once, in the editor or in play.
			if (Init) {
				Initialize ();
				Init = false;
			}
		}

		void OnEnable ()
		{
			Events.instance.AddListener<MatchEvent> (OnMatchEvent);
			Events.instance.AddListener<MisMatchEvent> (OnMisMatchEvent);
		}

		void OnDisable ()
		{
			Events.instance.RemoveListener<MatchEvent> (OnMatchEvent);
			Events.instance.RemoveListener<MisMatchEvent> (OnMisMatchEvent);
		}

		private void OnMatchEvent (MatchEvent e)
		{

			// Match events are raised globally, so events whose pgameID differs from this
			// component's instance ID belong to another puzzle and are ignored.
			if (GetInstanceID () != e.pgameID) {
				return;
			}

			score++;

			// With three pairs, the third match takes score to 3, and 3 >= 3 triggers victory; the
			// match sequence then plays only when playMatchSequenceOnVictory is set.
			if (score >= matchPairs.Count) {
				OnVictory ();
				if (playMatchSequenceOnVictory && matchSequence) {
					matchSequence.Play ();
				}			
			} else if (matchSequence) {
				matchSequence.Play ();
			}

		}

		private void OnMisMatchEvent (MisMatchEvent e)
		{

			if (mismatchSequence) {
				mismatchSequence.Play ();
			}
		}

		private void OnVictory ()
		{
			Debug.Log ("playing victory");

			AnalyticsEvents.GameWin ("Puzzle");
			Events.instance.Raise (new GameFinishedEvent ());
			victoryEvent.OnNext (gameObject.GetInstanceID ());
			victoryEvent.OnCompleted ();

			if (victorySequence) {
				victorySequence.Play ();
			}			
		}

		void Initialize ()
		{
			// The list is rebuilt from the children; children whose names match a sprite are
			// reused, so running Initialize again does not duplicate items or spots.
			matchPairs.Clear ();

			int i = 0;

			ScrollBar scollBar = null;
			var dragItems = transform.FindChild ("dragItems");
			if (dragItems == null) {
				dragItems = new GameObject ("dragItems").transform;
				dragItems.parent = transform;
				dragItems.localPosition = new Vector3 (0, 0, 0);
				dragItems.localScale = new Vector3 (1, 1, 1);

				// The scroll bar pieces are added when dragItems is newly created; an existing
				// dragItems without a ScrollBar gets one below.
				if (useScrollBar) {
					BoxCollider2D col = dragItems.gameObject.AddComponent<BoxCollider2D> ();
					col.size = new Vector2 (24, 3);
					ScrollBarArea area = dragItems.gameObject.AddComponent<ScrollBarArea> ();
					dragItems.gameObject.AddComponent<Selectable> ();
					scollBar = dragItems.gameObject.AddComponent<ScrollBar> ();


					area.scrollBar = scollBar;
				}
			} else if (useScrollBar) {
				scollBar = dragItems.gameObject.EnsureComponentB<ScrollBar> ();
			}

			var spots = transform.FindChild ("spots");
			if (spots == null) {
				spots = new GameObject ("spots").transform;
				spots.parent = transform;
				spots.localPosition = new Vector3 (0, 0, 0);
				spots.localScale = new Vector3 (1, 1, 1);
			}

			foreach (var sprite in spritesToInit) {
				Transform itemToSnap = null;
				Transform spotToSnapTo = null;

				// A plain name comparison: if several children share a sprite's name, the last one
				// found is used.
				foreach (Transform child in dragItems) {
					if (child.name == sprite.name) {
						itemToSnap = child;
					}
				}

				foreach (Transform child in spots) {
					if (child.name == sprite.name) {
						spotToSnapTo = child;
					}
				}

				if (itemToSnap == null) {
					itemToSnap = new GameObject (sprite.name).transform;
					itemToSnap.parent = dragItems;
					itemToSnap.localScale = new Vector3 (1, 1, 1);
					// Items are spaced 4 units apart along x, so sprite index 2 sits at x = 8, and
					// z = -1 puts them in front of the spots, which sit at y = -5 and z = 1.
					itemToSnap.localPosition = new Vector3 (4 * i, 0, -1);

					itemToSnap.gameObject.AddComponent<Selectable> ();
					itemToSnap.gameObject.AddComponent<Jiggle> ();
					itemToSnap.gameObject.AddComponent<SnapToSpot> ();
					// Gives the snap behaviour a back-reference to this manager.
					itemToSnap.gameObject.AddComponent<OnSnapBehaviour> ().source = this;

					var render = itemToSnap.gameObject.AddComponent<SpriteRenderer> ();
					render.sprite = sprite;

					itemToSnap.gameObject.AddComponent<BoxCollider2D> ();

					// With the scroll bar, items are registered as ScrollItems on it instead of
					// being dragged freely with the mouse.
					if(useScrollBar) {
						var scroll = itemToSnap.gameObject.AddComponent<ScrollItem> ();
						scollBar.scrollItems.Add (scroll);
					} else {
						itemToSnap.gameObject.AddComponent<DragWithMouse> ();
					}


				}

				if (spotToSnapTo == null) {
					spotToSnapTo = new GameObject (sprite.name).transform;
					spotToSnapTo.parent = spots;
					spotToSnapTo.localScale = new Vector3 (1, 1, 1);
					spotToSnapTo.localPosition = new Vector3 (4 * i, -5, 1);

					spotToSnapTo.gameObject.AddComponent<Jiggle> ();

					var render2 = spotToSnapTo.gameObject.AddComponent<SpriteRenderer> ();
					render2.sprite = sprite;
				}

				matchPairs.Add (new MatchPair (itemToSnap, spotToSnapTo));

				i++;
			}
				
			// Each item must carry a SnapToSpot, which newly created items get above; with three
			// pairs, every item gets one right spot and two wrong ones.
			foreach (var pair in matchPairs) {
				SnapToSpot snap = pair.itemToSnap.GetComponent<SnapToSpot> ();
				snap.spot = pair.spotToSnapTo;
				snap.wrongSpots.Clear ();

				foreach (var otherPair in matchPairs) {
					if (otherPair != pair) {
						snap.wrongSpots.Add (otherPair.spotToSnapTo);
					}
				}
			}
		}
	}
}
