/*
 * Runs a dress-up matching game. Each SpritePair becomes a draggable item showing spriteA and a
 * fixed target showing spriteB, and each item's SnapToSpot points at its own target, with every
 * other target listed as a wrong spot. The manager itself only counts: it listens for MatchEvent
 * and MisMatchEvent and plays the match or mismatch sequence. Once the match count reaches the
 * number of pairs, it plays the victory sequence and pushes a value through the victory subject.
 * As in the cooking manager, ticking Init in the editor runs Initialize from Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using GameBasics;
using CookingGame;
namespace dressup
{
    /// <summary>
    /// Event without data; DressupGameManager counts each one as a correct match.
    /// </summary>
    public class MatchEvent : GameEvent
    {
    }

    /// <summary>
    /// Event without data for a wrong drop. OnSnapBehaviour raises it, and both managers react to
    /// it.
    /// </summary>
    public class MisMatchEvent : GameEvent
    {
    }

    /// <summary>
    /// Links a draggable item to the target transform it must snap to.
    /// </summary>
    [System.Serializable]
    public class MatchPair
    {
        public Transform itemToSnap;
        public Transform spotToSnapTo;
        public MatchPair(Transform itemToSnap, Transform spotToSnapTo)
        {
            this.itemToSnap = itemToSnap;
            this.spotToSnapTo = spotToSnapTo;

        }
    }
    /// <summary>
    /// spriteA is shown on the draggable item, spriteB on its target.
    /// </summary>
    [System.Serializable]
    public class SpritePair
    {
        public Sprite spriteA;
        public Sprite spriteB;
    }

    [ExecuteInEditMode]
    public class DressupGameManager : MonoBehaviour
    {
        public List<SpritePair> spritePairsToInit = new List<SpritePair>();
        public Sequence mismatchSequence;
        public Sequence matchSequence;
        public Sequence victorySequence;
        public bool playMatchSequenceOnVictory;
        public bool useScrollBar;

        public List<MatchPair> matchPairs = new List<MatchPair>();

        /// <summary>
        /// Keyed by spriteA name; Initialize adds each pair's target token to the list under its
        /// key.
        /// </summary>
        public Dictionary<string, List<Transform>> equalTypes = new Dictionary<string, List<Transform>>();

        /// <summary>
        /// Emits once each time OnVictory runs.
        /// </summary>
        public Subject<Unit> victory = new Subject<Unit>();

        /// <summary>
        /// When false, MatchEvents are ignored entirely, while mismatch sequences still play.
        /// </summary>
        public bool listenForEvents = true;

        /// <summary>
        /// Correct matches counted so far.
        /// </summary>
        int score;
        public bool Init;

        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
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
            Events.instance.AddListener<MatchEvent>(OnMatchEvent);
            Events.instance.AddListener<MisMatchEvent>(OnMisMatchEvent);
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<MatchEvent>(OnMatchEvent);
            Events.instance.RemoveListener<MisMatchEvent>(OnMisMatchEvent);
        }

        /// <summary>
        /// Victory fires when score reaches matchPairs.Count, for example on the third MatchEvent
        /// with three pairs. The match sequence plays on every earlier match, and on the final one
        /// only when playMatchSequenceOnVictory is set, after the victory sequence has started.
        /// </summary>
        void OnMatchEvent(MatchEvent e)
        {
            if (!listenForEvents)
                return;

            score++;
            if (score >= matchPairs.Count)
            {
                OnVictory();
                if (playMatchSequenceOnVictory)
                {
                    if (matchSequence)
                    {
                        matchSequence.Play();
                    }
                }
            }
            else if (matchSequence)
            {
                matchSequence.Play();
            }
        }

        void OnMisMatchEvent(MisMatchEvent e)
        {
            if (mismatchSequence)
            {
                mismatchSequence.Play();
            }
        }

        /// <summary>
        /// Plays the victory sequence, if any, and notifies victory subscribers.
        /// </summary>
        void OnVictory()
        {
            Debug.Log("playing victory");
            if (victorySequence)
            {
                victorySequence.Play();
            }
            victory.OnNext(new Unit());
        }

        /// <summary>
        /// Creates one empty list per distinct spriteA name; pairs with the same spriteA share a
        /// key.
        /// </summary>
        void BuildEqualTypes()
        {
            equalTypes.Clear();
            foreach (SpritePair pair in spritePairsToInit)
            {
                if (!equalTypes.ContainsKey(pair.spriteA.name))
                {
                    equalTypes.Add(pair.spriteA.name, new List<Transform>());
                }
            }
        }

        /// <summary>
        /// Reuses or creates the dragItems and spots containers, then creates a new item and target
        /// for every pair without looking up existing ones, and wires their SnapToSpot components.
        /// matchPairs is cleared first, so the victory count equals the pairs built in this run.
        /// </summary>
        void Initialize()
        {
            matchPairs.Clear();

            /////////////////////////////////////////////////////////////
            ///                      Ingredients / items with potentially multiple uses
            /////////////////////////////////////////////////////////////

            int ticker = 0; //index of the item in its list

            BuildEqualTypes();

            ScrollBar sb = null;
            Transform dragItems = transform.FindChild("dragItems");
            if (dragItems == null)
            {
                dragItems = new GameObject("dragItems").transform;
                dragItems.parent = transform;
                dragItems.localPosition = Vector3.zero;
                dragItems.localScale = Vector3.one;

                if (useScrollBar)
                {
                    BoxCollider2D collider = dragItems.gameObject.AddComponent<BoxCollider2D>();
                    collider.size = new Vector2(24, 3);

                    ScrollBarArea sba = dragItems.gameObject.AddComponent<ScrollBarArea>();
                    dragItems.gameObject.AddComponent<Selectable>();
                    sb = dragItems.gameObject.AddComponent<ScrollBar>();
                    sba.scrollBar = sb;
                }
            }
            else if (useScrollBar)
            {
                sb = dragItems.gameObject.EnsureComponentB<ScrollBar>();
            }

            /////////////////////////////////////////////////////////////
            ///                      Spot where we place things
            /////////////////////////////////////////////////////////////

            Transform location_token = transform.FindChild("spots");
            if (location_token == null)
            {
                location_token = new GameObject("spots").transform;
                location_token.parent = transform;
                location_token.localPosition = Vector3.zero;
                location_token.localScale = Vector3.one;
            }

            foreach (SpritePair pair in spritePairsToInit)
            {
                Transform spot = null;
                Transform token = null;

                // maxObjects is 1, so each pair runs the loop once and the null checks below
                // always create both objects.
                int maxObjects = 1;

                for (int i = 0; i < maxObjects; i++)
                {
                    if (spot == null)
                    {
                        // Here spot is the draggable item, named after spriteA and placed at x = 4
                        // * ticker on the dragItems row.
                        spot = new GameObject(pair.spriteA.name).transform;

                        spot.parent = dragItems;

                        spot.localScale = Vector3.one;

                        spot.localPosition = new Vector3(4 * ticker, 0, -1);
                        spot.gameObject.AddComponent<Selectable>();
                        spot.gameObject.AddComponent<Jiggle>();
                        spot.gameObject.AddComponent<SnapToSpot>();
                        // OnSnapBehaviour consults CookingGameManager.instance when this item
                        // snaps.
                        spot.gameObject.AddComponent<OnSnapBehaviour>();
                        SpriteRenderer s = spot.gameObject.AddComponent<SpriteRenderer>();
                        s.sprite = pair.spriteA;

                        spot.gameObject.AddComponent<BoxCollider2D>();
                        if (useScrollBar)
                        {
                            ScrollItem item = spot.gameObject.AddComponent<ScrollItem>();
                            sb.scrollItems.Add(item);
                        }
                        else
                        {
                            spot.gameObject.AddComponent<DragWithMouse>();
                        }
                    }

                    if (token == null)
                    {
                        // token is the fixed target, named after spriteB and placed 5 units below
                        // its item at x = 4 * ticker.
                        token = new GameObject(pair.spriteB.name).transform;
                        token.parent = location_token;
                        token.localScale = Vector3.one;
                        token.localPosition = new Vector3(4 * ticker, -5, 1);
                        token.gameObject.AddComponent<Jiggle>();
                        SpriteRenderer s = token.gameObject.AddComponent<SpriteRenderer>();
                        s.sprite = pair.spriteB;
                    }

                    if (token != null)
                    {
                        equalTypes[pair.spriteA.name].Add(token);
                    }
                    matchPairs.Add(new MatchPair(spot, token));
                    ticker++;
                }
            }

            // Each item snaps to its own token, and every other pair's token is a wrong spot, so
            // with three pairs each item has two. maxDistance is multiplied by the manager's x
            // scale: 7 at scale 0.5 becomes 3.5.
            foreach (MatchPair pair in matchPairs)
            {
                SnapToSpot snap = pair.itemToSnap.GetComponent<SnapToSpot>();

                snap.spot = pair.spotToSnapTo;
                snap.maxDistance = snap.maxDistance * transform.transform.localScale.x;

                print(pair.itemToSnap.gameObject.name);

                snap.wrongSpots.Clear();

                foreach (MatchPair p in matchPairs)
                {
                    if (p != pair)
                    {
                        snap.wrongSpots.Add(p.spotToSnapTo);
                    }
                }
            }
        }
    }
}
