/*
 * Decides where a dragged object lands when its Selectable is released. It first looks for a right
 * spot within maxDistance in the XY plane, or inside an area; if one is found it may move there
 * and raises snappedToSpotEvent. Otherwise a wrong spot in range raises wrongSpotEvent, and with
 * neither failedToSnapEvent fires, which ScrollItem answers by returning to its bar.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace GameBasics
{
    public delegate void SpotEventHandler(Transform spot);
    public delegate void FailedToSnapEventHandler();

    public class SnapToSpot : MonoBehaviour
    {
        // get broken on build if this isnt static
        public static GameObject lastSnapTarget;

        Selectable selectable;

        public Transform spot;

        // if onlySnapOnce, after Snappedonce is true whenever you release it, it snaps back to that snapped spot
        // if you dont want that, just dont set it
        public bool onlySnapOnce;
        /// <summary>
        /// Set only when a snap moves the object, so with automaticallySnap off, onlySnapOnce never
        /// blocks later releases.
        /// </summary>
        bool snappedOnce;

        // turn off for area snapping
        public bool ignoreSpot;

        // list of spots that are taken
        public SpotToSnapTaken spotTaken;

        public List<Transform> otherRightSpots = new List<Transform>();

        public List<Transform> wrongSpots = new List<Transform>();

        /// <summary>
        /// Public delegate fields rather than events, so other code can invoke or overwrite them;
        /// ScrollItem adds handlers with +=.
        /// </summary>
        public SpotEventHandler snappedToSpotEvent;
        public FailedToSnapEventHandler failedToSnapEvent;
        public SpotEventHandler wrongSpotEvent;

        public float maxDistance = 5f;

        public bool automaticallySnap = true;

        public bool useArea;
        InsideOf isInside;
        
        void Awake()
        {
            selectable = GetComponent<Selectable>();

            // Area mode needs spot assigned with a SilhouetteGame.IsWithin component; its isWithin
            // value is read once here.
            if(useArea)
            {
                isInside = spot.gameObject.GetComponent<SilhouetteGame.IsWithin>().isWithin;
            }
        }

        void Update()
        {

            
        }

        void OnSelectableReleased()
        {
            // Once onlySnapOnce has snapped, later releases do nothing and raise no event.
            if (!onlySnapOnce || !snappedOnce)
            {
                Transform rightSpot = null;

                if (ignoreSpot)
                {
                    rightSpot = WithinRangeOfRightSpotsIgnoreSpot();
                }
                else
                {
                    rightSpot = WithinRangeOfRightSpots();
                }

                if (rightSpot != null)
                {
                    if (automaticallySnap)
                    {
                        transform.position = rightSpot.position;
                        snappedOnce = true;
                    }
                    
                    InvokeSnappedToSpot(rightSpot);
                }
                else
                {
                    Transform wrongSpot = WithinRangeOfWrongSpots();
                    if (wrongSpot != null)
                    {
                        InvokeWrongSpot(wrongSpot);
                    }
                    else
                    {
                        InvokeFailedToSnap();
                    }
                }
            }
        }
        
        Transform WithinRangeOfRightSpots()
        {
            Transform takenSpot = null;

            // grab the spot
            if (spot != null)
            {
                // In area mode an object outside the area is not measured against spot, but can
                // still match an entry of otherRightSpots.
                if(useArea)
                {
                    if (isInside.Contains(gameObject))
                    {
                        return spot;
                    }
                }
                else
                {
                    if (WithinRange2d(transform, spot))
                    {
                        takenSpot = spot;
                    }
                }
            }

            if (takenSpot == null)
            {
                // The first listed spot in range wins, not the nearest.
                foreach (Transform otherRightSpot in otherRightSpots)
                {
                    if (WithinRange2d(transform, otherRightSpot))
                    {
                        takenSpot = otherRightSpot;
                        break;
                    }
                }   
            }
            
            return takenSpot;
        }

        // same as within range of right spots, but just does not check the spot, for dynamic snapping to always find the closest spot
        Transform WithinRangeOfRightSpotsIgnoreSpot()
        {
            Transform takenSpot = null;

            float closestDistance = float.MaxValue;

            // Picks the nearest in-range spot that spotTaken does not hold, so spotTaken must be
            // assigned once any spot is in range; with spots at distances 1 and 3 and the first
            // taken, the one at 3 is returned.
            foreach(Transform rightSpot in otherRightSpots)
            {
                if(WithinRange2d(transform, rightSpot))
                {
                    float distance = Distance2d(transform, rightSpot);
                    if(distance < closestDistance && !spotTaken.IsTaken(rightSpot))
                    {
                        takenSpot = rightSpot;
                        closestDistance = distance;
                    }
                }
            }
            
            return takenSpot;
        }

        float Distance2d(Transform a, Transform b)
        {
            return Vector3.Distance(new Vector3(a.position.x, a.position.y, 0), new Vector3(b.position.x, b.position.y, 0));
        }

        /// <summary>
        /// Z is dropped and the test is strict: an object at (0,0,-2) and a spot at (3,4,5) are 5
        /// apart, which with maxDistance 5 is out of range.
        /// </summary>
        bool WithinRange2d(Transform a, Transform b)
        {
            // false for no tolerance on the depth of the object
            return Vector3.Distance(new Vector3(a.position.x, a.position.y, 0), new Vector3(b.position.x, b.position.y, 0)) < maxDistance;
        }

        Transform WithinRangeOfWrongSpots()
        {
            // Returns the first wrong spot in list order within maxDistance.
            foreach(Transform wrongSpot in wrongSpots)
            {
                if (Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0),
                    new Vector3(wrongSpot.position.x, wrongSpot.position.y, 0)) < maxDistance)
                {
                    return wrongSpot;
                }
            }
            return null;
        }
        
        void InvokeSnappedToSpot(Transform spot)
        {
            // Static and set before handlers run, so any of them can read the spot just snapped
            // to; every SnapToSpot shares it.
            lastSnapTarget = spot.gameObject;

            if (snappedToSpotEvent != null)
            {
                snappedToSpotEvent(spot);
            }
        }

        /// <summary>
        /// Public, so other code can report a failed snap without a release.
        /// </summary>
        public void InvokeFailedToSnap()
        {
            if (failedToSnapEvent != null)
            {
                failedToSnapEvent();
            }
        }

        void OnEnable()
        {
            selectable.mouseReleasedEvent += OnSelectableReleased;
        }

        void OnDisable()
        {
            selectable.mouseReleasedEvent -= OnSelectableReleased;
        }
        
        void InvokeWrongSpot(Transform wrongSpot)
        {
            if (wrongSpotEvent != null)
            {
                wrongSpotEvent(wrongSpot);
            }
        }
    }
}
