/*
 * Handles a puzzle piece snapping: on a correct snap the target spot is shown, jiggled if it has a
 * Jiggle, and given the piece's sprite, then the piece hides itself and raises a MatchEvent; a
 * wrong spot raises a MisMatchEvent instead. MatchEvent carries the source manager's instance ID,
 * or 0 when no source is set, so listeners can tell which puzzle matched. MatchPair and SpritePair
 * are plain serializable pairings.
 */
using UnityEngine;
using GameBasics;
using Invert.Common;
using UniRx;
namespace PuzzleGame
{
	public class OnSnapBehaviour : MonoBehaviour
	{
        public PuzzleGameManager source;
		SnapToSpot snapToSpot;

		private void Awake()
		{
			snapToSpot = GetComponent<SnapToSpot>();
		}
		
		private void OnEnable()
		{
			snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
			snapToSpot.wrongSpotEvent += OnWrongSpot;
		}
		
		private void OnDisable()
		{
			snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
			snapToSpot.wrongSpotEvent -= OnWrongSpot;
		}
		
		private void OnSnappedToSpot(Transform spot)
		{
            snapToSpot.spot.gameObject.SetActive(true);
            Jiggle j = snapToSpot.spot.GetComponent<Jiggle>();
            if (j != null)
            {
                j.StartJiggle();
            }


            // If the spot's renderer is already enabled it takes this piece's sprite; otherwise it
            // is only enabled and keeps the sprite it had.
            if (snapToSpot.spot.GetComponent<SpriteRenderer>().enabled)
            {
                snapToSpot.spot.GetComponent<SpriteRenderer>().sprite =
                    GetComponent<SpriteRenderer>().sprite;
            }
            else
            {
                snapToSpot.spot.GetComponent<SpriteRenderer>().enabled = true;
            }

            // The piece is deactivated only after its sprite has been copied, and before the event
            // is raised.
            gameObject.SetActive(false);
            MatchEvent m = new MatchEvent();
            m.pgameID = 0;
            if (source != null)
                m.pgameID = source.GetInstanceID();

            Events.instance.Raise(m);
		}
		
		private void OnWrongSpot(Transform wrongSpot)
		{
			Events.instance.Raise(new MisMatchEvent());
		}
	}

    [System.Serializable]
    public class MatchPair
    {

        public Transform itemToSnap;
        public Transform spotToSnapTo;

        /// <summary>
        /// Constructor for ease of instantiating from the puzzle game scipt
        /// </summary>
        /// <param name="itemToSnap"></param>
        /// <param name="spotToSnapTo"></param>
        public MatchPair(Transform itemToSnap, Transform spotToSnapTo)
        {
            this.itemToSnap = itemToSnap;
            this.spotToSnapTo = spotToSnapTo;
        }
    }


    [System.Serializable]
    public class SpritePair
    {
        public Sprite spriteA;
        public Sprite spriteB;
    }


    public class MatchEvent : GameEvent
    {
        public int pgameID;
    }
    public class MisMatchEvent : GameEvent
    {

    }
}
