 /*
  * Reacts to the SnapToSpot on the same object. A correct snap raises a MatchEvent, hands the spot
  * over, sends NotifyOfSpotType, jiggles the spot and then reveals it in one of three ways. A
  * wrong spot raises a MisMatchEvent. After a correct snap the dragged object is deactivated
  * unless snapDraggable is set.
  */
 using UnityEngine;
using GameBasics;
namespace SilhouetteGame
{
    public class OnSnapBehaviour : MonoBehaviour
    {
        SnapToSpot snapToSpot;
        public Sequence matchEffect;
        public Transform positionEffect;


        public bool replaceSprite = true;

        public bool snapDraggable;

        bool snapped;

        Transform mySpot;

        void Awake()
        {
            // Awake runs before OnEnable, so this lookup is in place when OnEnable subscribes to
            // its events.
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

            Events.instance.Raise(new MatchEvent());

            mySpot = spot;

            // spotTaken is tested as a Unity object; when it is set, it is told that this spot is
            // now held by this transform.
            if (snapToSpot.spotTaken)
            {
                snapToSpot.spotTaken.TakeSpot(spot, snapToSpot.transform);
            }

            // Reaches every component on this object that defines NotifyOfSpotType, such as
            // SpotTypePersion; if there is none, nothing happens.
            gameObject.SendMessage("NotifyOfSpotType", SendMessageOptions.DontRequireReceiver);

            Jiggle jiggle = spot.GetComponent<Jiggle>();
            if (jiggle != null)
            {
                jiggle.StartJiggle();
            }


            // There are three reveal modes. The first copies the dragged sprite onto the spot and
            // enables the spot's renderer and box collider. With snapDraggable, only dragging is
            // turned off and the item stays where it is. Otherwise the spot's own renderer is
            // shown and its object activated.
            if (replaceSprite)
            {
                spot.GetComponent<SpriteRenderer>().sprite = snapToSpot.GetComponent<SpriteRenderer>().sprite;
				spot.GetComponent<SpriteRenderer>().enabled = true;
                BoxCollider2D spotCollider = spot.GetComponent<BoxCollider2D>();
                if (spotCollider != null ) { spotCollider.enabled = true; }
            }
            else if (snapDraggable)
            {

                GameObject myGO = gameObject;
                myGO.GetComponent<DragWithMouse>().enabled = false;
            }
            else
            {

                if (spot.GetComponent<SpriteRenderer>() != null)
                {
                    spot.GetComponent<SpriteRenderer>().enabled = true;
                }
                spot.gameObject.SetActive(true);
            }


            if (positionEffect != null)
            {
                positionEffect.position = spot.transform.position;
                matchEffect.Play();
            }

            snapped = true;
            if (!snapDraggable)
            {
                // Deactivating this object also runs OnDisable, which unsubscribes these handlers.
                snapToSpot.gameObject.SetActive(false);
            }


        }
        void HideIfSnapped()
        {

            if (snapToSpot.spot == null)
            {
                print(gameObject.name);
            }
            print(gameObject.name + " ifgs" + snapped);
            snapToSpot.spot.gameObject.SetActive(false);
        }

        void OnWrongSpot(Transform wrongSpot)
        {
            Events.instance.Raise(new MisMatchEvent());
        }




    }
}
