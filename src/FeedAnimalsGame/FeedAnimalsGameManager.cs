/*
 * Runs a drag-and-drop matching game. Initialize, triggered by an inspector flag in Update, builds
 * or reuses a draggable item and a target spot for each configured sprite and records them as
 * MatchPairs. It gives each item's SnapToSpot its correct spot and every other pair's spot as a
 * wrong one. During play, snap behaviours raise MatchEvent and MisMatchEvent through the Events
 * hub. The manager plays the pair's sequence and counts matches. When the count reaches the pair
 * count, it plays victory either at once or after a timer, and the timer can follow the last match
 * sequence's length.
 */
using System;
using GameBasics;
using System.Collections.Generic;
using UnityEngine;

namespace FeedAnimalsGame
{
    [Serializable]
    public class MatchPair
    {
        public Transform itemToSnap;
        public Transform spotToSnapTo;
        public Sequence spotsMismatchSequence;
        public Sequence matchSequence;

        /// <summary>
        /// Set when the item snaps. After that, a wrong drop on this pair's spot no longer plays
        /// its mismatch sequence.
        /// </summary>
        public bool hasSnapped;

        public MatchPair(Transform itemToSnap, Transform spotToSnapTo, Sequence spotsMismatchSequence, Sequence matchSequence)
        {
            this.itemToSnap = itemToSnap;
            this.spotToSnapTo = spotToSnapTo;
            this.spotsMismatchSequence = spotsMismatchSequence;
            this.matchSequence = matchSequence;
        }
    }

    [Serializable]
    public class MatchSetToInit
    {
        public Sprite sprite;
        public Sequence spotsMismatchSequence;
        public Sequence matchSequence;
    }

    public class MatchEvent : GameEvent
    {
        public Transform matchItem;
    }

    public class MisMatchEvent : GameEvent
    {
        public Transform wrongSpot;
    }

    [ExecuteInEditMode]
    public class FeedAnimalsGameManager : MonoBehaviour
    {
        public Sequence victorySequence;
        public bool playMatchSequenceOnVictory;

        public bool useScrollBar;

        /// <summary>
        /// Counts MatchEvents and is compared against matchPairs.Count to detect victory.
        /// </summary>
        int score = 0;

        public bool waitTimeBeforeVictorySequence = false;
        public float timeToWaitForVictory;
        public bool useLastMatchSequenceDurationForTime = false;

        /// <summary>
        /// Remaining seconds of the longest match sequence started. Update lowers it every frame,
        /// and a match only raises it, so it can go below zero.
        /// </summary>
        float currentTimeToWait = 0.0f;

        bool waitingForVictory = false;
        float victoryTimer;
        public bool Init = false;
        public List<MatchSetToInit> matchSetsToInit = new List<MatchSetToInit>();

        public List<MatchPair> matchPairs = new List<MatchPair>();

        void Start()
        {
        }

        void Update()
        {
            currentTimeToWait -= Time.deltaTime;

            // for waiting a  bit to play the victory sequence
            if (waitingForVictory)
            {
                victoryTimer -= Time.deltaTime;
                if (victoryTimer <=0)
                {
                    waitingForVictory = false;
                    PlayVictory();
                }
            }

            // Inspector trigger; Update runs in edit mode too because of ExecuteInEditMode.
            if (Init)
            {
                Initialize();
                Init = false;
            }
        }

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

        void OnMatchEvent(MatchEvent e)
        {
            Sequence matchSeq = null;


            // Finds the pair whose item is the snapped transform and stops at the first hit.
            foreach (MatchPair matchPair in matchPairs)
            {
                if (e.matchItem== matchPair.itemToSnap)
                {
                    matchPair.hasSnapped = true;
                    matchSeq = matchPair.matchSequence;

                    // get the duration for delaying the next experience
                    if (matchSeq)
                    {
                        // Frames divided by frame rate gives seconds: 60 frames at 30 gives 2. If
                        // 0.5 seconds remain, the wait becomes 2.
                        float seqTime = matchSeq.durationInFrames / matchSeq.frameRate;
                        if (seqTime > currentTimeToWait)
                        {
                            currentTimeToWait = seqTime;
                        }
                    }

                    break;
                }
            }
            
            // Every event counts. With 3 pairs, the third MatchEvent triggers victory.
            score++;
            if (score >= matchPairs.Count)
            {
                
                OnVictory();

                // On the final match, its sequence plays only when playMatchSequenceOnVictory is
                // set. If both wait flags are on, the victory timer that OnVictory just set from
                // timeToWaitForVictory is replaced by the remaining match time, so victory follows
                // the last match sequence.
                if (playMatchSequenceOnVictory && matchSeq)
                {
                    matchSeq.Play();
                    if (waitTimeBeforeVictorySequence && useLastMatchSequenceDurationForTime)
                    {
                        victoryTimer = currentTimeToWait;
                    }
                }
                
            }
            else
            {
                if (matchSeq)
                {
                    matchSeq.Play();
                }
            }

            
        }

        void OnMisMatchEvent(MisMatchEvent e)
        {
            Sequence missSequence = null;
            foreach(MatchPair matchPair in matchPairs)
            {
                // The first pair whose spot is the one hit decides the outcome; its mismatch
                // sequence plays only if that pair has not snapped yet.
                if (e.wrongSpot == matchPair.spotToSnapTo )
                {
                    if (!matchPair.hasSnapped)
                    {
                        missSequence = matchPair.spotsMismatchSequence;
                    }
                    break;
                }
            }
            
            if (missSequence)
            {
                missSequence.Play();
            }
        }

        void OnVictory()
        {
            Debug.Log("playing victory");
            // Without a wait, victory plays immediately; otherwise Update counts victoryTimer down
            // and calls PlayVictory at zero.
            if (!waitTimeBeforeVictorySequence)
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
            if (victorySequence)
            {
                victorySequence.Play();
            }

            // The win is reported under the "FeedAnimals" name whether or not a victory sequence
            // is set.
            AnalyticsEvents.GameWin("FeedAnimals");
        }

        void Initialize()
        {
            // Pairs are rebuilt from matchSetsToInit each run, and existing children with matching
            // names are reused.
            matchPairs.Clear();
            int i = 0;

            ScrollBar scrollBar = null;
            Transform itemsParent = transform.FindChild("dragItems");
            if (itemsParent == null)
            {
                itemsParent = new GameObject("dragItems").transform;
                itemsParent.parent = transform;
                itemsParent.localPosition = new Vector3(0, 0, 0);
                itemsParent.localScale = new Vector3(1, 1, 1);

                // The scroll collider, area and selectable are added only when the parent is newly
                // made; an existing parent only has its ScrollBar ensured.
                if (useScrollBar)
                {
                    BoxCollider2D scrollBarCollider = itemsParent.gameObject.AddComponent<BoxCollider2D>();
                    scrollBarCollider.size = new Vector2(24, 3);

                    ScrollBarArea scrollBarArea = itemsParent.gameObject.AddComponent<ScrollBarArea>();
                    itemsParent.gameObject.AddComponent<Selectable>();
                    scrollBar = itemsParent.gameObject.AddComponent<ScrollBar>();

                    scrollBarArea.scrollBar = scrollBar;
                }
            }
            else
            {
                if (useScrollBar)
                {
                    scrollBar = itemsParent.gameObject.EnsureComponentB<ScrollBar>();
                }
            }

            Transform spotsParent = transform.FindChild("spots");
            if (spotsParent == null)
            {
                spotsParent = new GameObject("spots").transform;
                spotsParent.parent = transform;
                spotsParent.localPosition = new Vector3(0, 0, 0);
                spotsParent.localScale = new Vector3(1, 1, 1);
            }

            foreach (MatchSetToInit matchSetToInit in matchSetsToInit)
            {
                Transform itemToSnapTo = null;
                Transform itemToDrag = null;

                // find drag
                foreach (Transform dragItem in itemsParent)
                {
                    if (dragItem.name == matchSetToInit.sprite.name)
                    {
                        itemToDrag = dragItem;
                    }
                }

                foreach (Transform spot in spotsParent)
                {
                    if (spot.name == matchSetToInit.sprite.name + "_spot")
                    {
                        itemToSnapTo = spot;
                    }
                }

                // drag
                if (itemToDrag == null)
                {   
                    itemToDrag = new GameObject(matchSetToInit.sprite.name).transform;
                    itemToDrag.parent = itemsParent;
                    itemToDrag.localScale = new Vector3(1, 1, 1);
                    // New items are spaced 4 units apart on x: the third (i = 2) sits at x 8, z
                    // -1. Its spot sits at x 8, y -5, z 1.
                    itemToDrag.localPosition = new Vector3(0 + i * 4, 0, -1f);
                    itemToDrag.gameObject.AddComponent<Selectable>();
                    itemToDrag.gameObject.AddComponent<Jiggle>();

                    itemToDrag.gameObject.AddComponent<SnapToSpot>();
                    itemToDrag.gameObject.AddComponent<OnSnapBehaviour>();

                    SpriteRenderer sr = itemToDrag.gameObject.AddComponent<SpriteRenderer>();
                    sr.sprite = matchSetToInit.sprite;

                    itemToDrag.gameObject.AddComponent<BoxCollider2D>();

                    if (useScrollBar)
                    {
                        ScrollItem scrollItem = itemToDrag.gameObject.AddComponent<ScrollItem>();
                        scrollBar.scrollItems.Add(scrollItem);
                    }
                    else
                    {
                        itemToDrag.gameObject.AddComponent<DragWithMouse>();
                    }
                }

                // spot
                if (itemToSnapTo == null)
                {
                    itemToSnapTo = new GameObject(matchSetToInit.sprite.name + "_spot").transform;
                    itemToSnapTo.parent = spotsParent;
                    itemToSnapTo.localScale = new Vector3(1, 1, 1);
                    itemToSnapTo.localPosition = new Vector3(0 + i * 4, -5, 1f);
                }

                // match pair
                matchPairs.Add(new MatchPair(itemToDrag, itemToSnapTo, matchSetToInit.spotsMismatchSequence, matchSetToInit.matchSequence));
                i++;
            }

            // go back through and set what spots can be snapped to what spots
            {
                // Each item's wrongSpots are all the other pairs' spots; with 3 pairs, each item
                // gets 2. The GetComponent result is used directly, so reused drag items must
                // already carry a SnapToSpot.
                foreach (MatchPair matchPair in matchPairs)
                {
                    SnapToSpot snapper = matchPair.itemToSnap.GetComponent<SnapToSpot>();
                    snapper.spot = matchPair.spotToSnapTo;
                    snapper.wrongSpots.Clear();

                    foreach (MatchPair matchPair2 in matchPairs)
                    {
                        if (matchPair2 != matchPair)
                        {
                            snapper.wrongSpots.Add(matchPair2.spotToSnapTo);
                        }
                    }
                }
            }
        }
    }
}
