/*
 * Passes one draggable item's SnapToSpot callbacks to the Events hub. A correct snap raises a
 * MatchEvent naming this item, jiggles the spot if it has a Jiggle, and hides the item. A wrong
 * drop raises a MisMatchEvent naming the spot.
 */
using UnityEngine;
using GameBasics;

namespace FeedAnimalsGame
{
    public class OnSnapBehaviour : MonoBehaviour {

        SnapToSpot snapToSpot;
	    void Awake () {
            snapToSpot = GetComponent<SnapToSpot>();
	    }
	
        void OnEnable()
        {
            snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
            snapToSpot.wrongSpotEvent += OnWrongSpot;
        }

        void OnDisable()
        {
            snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
            snapToSpot.wrongSpotEvent -= OnWrongSpot;
        }

        void OnSnappedToSpot(Transform spot)
        {
            MatchEvent e = new MatchEvent();
            e.matchItem = transform;
            Events.instance.Raise(e);

            Jiggle jiggle = snapToSpot.spot.GetComponent<Jiggle>();
            if (jiggle != null)
            {
                jiggle.StartJiggle();
            }

            // SnapToSpot is on this same object, so this hides the item itself, and OnDisable then
            // unhooks both handlers.
            snapToSpot.gameObject.SetActive(false);
        }

        void OnWrongSpot(Transform wrongSpot)
        {
            MisMatchEvent e = new MisMatchEvent();
            e.wrongSpot = wrongSpot;
            Events.instance.Raise(e);
        }



    }
}
