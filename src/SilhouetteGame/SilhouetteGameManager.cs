/*
 * Defines the match and mismatch events and a manager that scores a silhouette matching game.
 * OnSnapBehaviour raises the events, and the manager plays the match or mismatch sequence. When
 * the score reaches the number of match pairs, it plays victory and reports a win to analytics.
 * Ticking Init builds the board: a draggable item and a target spot for each sprite pair, with
 * every SnapToSpot wired to its right and wrong spots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameBasics;

namespace SilhouetteGame
{
    /// <summary>
    /// Carries no data; only its type tells listeners that a correct snap happened.
    /// </summary>
    public class MatchEvent : GameEvent
    {
        public MatchEvent()
            : base()
        {

        }
    }

    /// <summary>
    /// Carries no data; raised for a snap onto a wrong spot.
    /// </summary>
    public class MisMatchEvent : GameEvent
    {
        public MisMatchEvent()
            : base()
        {
    
        }
    }
    
    [ExecuteInEditMode]
    public class SilhouetteGameManager : MonoBehaviour
    {
        public Sequence mismatchSequence;
        public Sequence matchSequence;
        public Sequence victorySequence;
        /// <summary>
        /// When set, the match sequence also plays on the winning match, right after victory
        /// starts; otherwise only victory plays then.
        /// </summary>
        public bool playMatchSequenceOnVictory;

        public bool useScrollBar;

        public List<SpritePair> spritePairsToInit = new List<SpritePair>();
        public List<MatchPair> matchPairs = new List<MatchPair>();

        public bool replaceSprite = true;

        /// <summary>
        /// Rises by one per MatchEvent and falls, never below zero, through ScoreDecrement;
        /// Initialize does not reset it.
        /// </summary>
        int score;

        public string pageName = "SilhouetteGame";

        public bool Init;

        void Start()
        {
        }

        /// <summary>
        /// ExecuteInEditMode lets this run in the editor, so ticking Init in the Inspector rebuilds
        /// the layout without entering play mode.
        /// </summary>
        void Update()
        {
            if (Init)
            {
                Initialize();
                Init = false;
            }
        }


        void OnEnable()
        {
            // Listeners exist only while this component is enabled, so matches made while it is
            // disabled are not counted.
            Events.instance.AddListener<MatchEvent>(OnMatchEvent);
            Events.instance.AddListener<MisMatchEvent>(OnMisMatchEvent);
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<MatchEvent>(OnMatchEvent);
            Events.instance.RemoveListener<MisMatchEvent>(OnMisMatchEvent);
        }

        void OnMatchEvent(MatchEvent e)
        {

            score++;
            // With 3 pairs, the third MatchEvent brings the score to 3 and triggers victory; any
            // later event also passes this test.
            if (score >= matchPairs.Count)
            {
                OnVictory();

                if (playMatchSequenceOnVictory && matchSequence)
                {
                    matchSequence.Play();
                }
            }
            else
            {
                if (matchSequence)
                {
                    matchSequence.Play();
                }
            }


        }

        void OnMisMatchEvent(MisMatchEvent e)
        {
            if (mismatchSequence)
            {
                mismatchSequence.Play();
            }
        }

        void OnVictory()
        {

            Debug.Log("playing victory");

            if (victorySequence)
            {
                victorySequence.Play();
            }

            // pageName names this game in the analytics win report.
            AnalyticsEvents.GameWin(pageName);
        }

        /// <summary>
        /// Rebuilds matchPairs from spritePairsToInit in list order. Children are found by sprite
        /// name, so objects that already exist are reused and only missing ones are created. The
        /// pairs are then linked to their right and wrong spots.
        /// </summary>
        void Initialize()
        {

            matchPairs.Clear();
            int i = 0;
            // Stays null unless useScrollBar is set, and the loop below uses it only in that case.
            ScrollBar scrollBar = null;
            // FindChild looks only at direct children with that exact name.
            Transform scrollItemParent = transform.FindChild("dragItems");
            if (scrollItemParent == null)
            {
                scrollItemParent = new GameObject("dragItems").transform;
                scrollItemParent.parent = transform;
                scrollItemParent.localPosition = new Vector3(0, 0, 0);
                scrollItemParent.localScale = new Vector3(1, 1, 1);

                // The scroll area, collider and selectable are added only when dragItems is newly
                // created; an existing parent just gets a ScrollBar ensured.
                if (useScrollBar)
                {

                    BoxCollider2D bc = scrollItemParent.gameObject.AddComponent<BoxCollider2D>();
                    bc.size = new Vector2(24, 3);
                    ScrollBarArea sa = scrollItemParent.gameObject.AddComponent<ScrollBarArea>();
                    scrollItemParent.gameObject.AddComponent<GameBasics.Selectable>();

                    scrollBar = scrollItemParent.gameObject.AddComponent<ScrollBar>();

                    sa.scrollBar = scrollBar;

                }

            }
            else
            {
                if (useScrollBar)
                {
                    scrollBar = scrollItemParent.gameObject.EnsureComponentB<ScrollBar>();
                }
            }



            Transform spotParent = transform.FindChild("spots");
            if (spotParent == null)
            {
                spotParent = new GameObject("spots").transform;
                spotParent.parent = transform;
                spotParent.localPosition = new Vector3(0, 0, 0);
                spotParent.localScale = new Vector3(1, 1, 1);
            }

            foreach (SpritePair spritePair in spritePairsToInit)
            {

                Transform dragItem = null;
                Transform spotItem = null;

                // If several children share the sprite's name, the last one found is used.
                foreach (Transform child in scrollItemParent)
                {
                    if (child.name == spritePair.spriteA.name)
                    {
                        dragItem = child;
                    }
                }

                foreach (Transform child in spotParent)
                {
                    if (child.name == spritePair.spriteB.name)
                    {
                        spotItem = child;
                    }
                }


                if (dragItem == null)
                {

                    //Create drag itemst
                    dragItem = new GameObject(spritePair.spriteA.name).transform;
                    dragItem.parent = scrollItemParent;
                    dragItem.localScale = new Vector3(1, 1, 1);
                    // Index i spaces new objects 4 units apart along x. The third pair (i = 2)
                    // puts its drag item at (8, 0, -1) and its spot at (8, -5, 1).
                    dragItem.localPosition = new Vector3(i * 4, 0, -1);
                    dragItem.gameObject.AddComponent<Selectable>();

                    dragItem.gameObject.AddComponent<Jiggle>();
                    // SnapToSpot and OnSnapBehaviour make this item's snaps raise the events this
                    // manager listens for.
                    dragItem.gameObject.AddComponent<SnapToSpot>();
                    OnSnapBehaviour snapEvent = dragItem.gameObject.AddComponent<OnSnapBehaviour>() as OnSnapBehaviour;
                    snapEvent.replaceSprite = replaceSprite;

                    SpriteRenderer spriteA = dragItem.gameObject.AddComponent<SpriteRenderer>();
                    spriteA.sprite = spritePair.spriteA;
                    dragItem.gameObject.AddComponent<BoxCollider2D>();

                    // With a scroll bar, the item is registered as a ScrollItem instead of getting
                    // DragWithMouse.
                    if (useScrollBar)
                    {
                        ScrollItem scrollItem = dragItem.gameObject.AddComponent<ScrollItem>() as ScrollItem;
                        scrollBar.scrollItems.Add(scrollItem);
                    }
                    else
                    {
                        dragItem.gameObject.AddComponent<DragWithMouse>();
                    }
                }

                if (spotItem == null)
                {

                    spotItem = new GameObject(spritePair.spriteB.name).transform;
                    spotItem.parent = spotParent;
                    spotItem.localScale = new Vector3(1, 1, 1);
                    spotItem.localPosition = new Vector3(i * 4, -5, 1);
                    spotItem.gameObject.AddComponent<Jiggle>();
                    SpriteRenderer renderer = spotItem.gameObject.AddComponent<SpriteRenderer>();
                    renderer.sprite = spritePair.spriteB;
                }

                // i advances for every pair, reused or new, so each new object takes the slot of
                // its position in the list.
                matchPairs.Add(new MatchPair(dragItem, spotItem));
				i += 1;
			}

            // Each item's SnapToSpot gets its own spot as the right one and every other pair's
            // spot as wrong; with 4 pairs, each item has 3 wrong spots. Reused drag items must
            // already carry a SnapToSpot.
            foreach (MatchPair item in matchPairs)
            {

                SnapToSpot itemToSnapToSpot = item.itemToSnap.GetComponent<SnapToSpot>();
                itemToSnapToSpot.spot = item.spotToSnapTo;
                itemToSnapToSpot.wrongSpots.Clear();
                foreach (MatchPair wrongItem in matchPairs)
                {
                    // A reference comparison, so only this pair itself is left out.
                    if (wrongItem != item)
                    {
                        itemToSnapToSpot.wrongSpots.Add(wrongItem.spotToSnapTo);
                    }
                }
            }
        }

		/// <summary>
		/// Lowers the score by one, clamped at zero (from 0 it stays 0), and plays the mismatch
		/// sequence if one is assigned.
		/// </summary>
		public void ScoreDecrement(){
			score -= 1;
			if(score < 0){
				score = 0;
			}
			if(mismatchSequence != null){
				
				mismatchSequence.Play();
			}
		}
    }
}
