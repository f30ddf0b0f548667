/*
 * Tags a drag item with a body part. When its snap sends NotifyOfSpotType, every match pair in the
 * given manager whose drag item has the same body part gets its spot's renderer hidden and its
 * spot deactivated, including this item's own spot. Each pair's drag item must carry this
 * component.
 */
using UnityEngine;
namespace SilhouetteGame
{
    public class SpotTypePersion : MonoBehaviour
    {
        public PersonSpots spotType;

        public enum PersonSpots { Head, Torso, LeftFoot, RightFoot }

        public SilhouetteGameManager manager;


        void NotifyOfSpotType()
        {

            foreach (MatchPair item in manager.matchPairs)
            {



                SpotTypePersion type = item.itemToSnap.GetComponent<SpotTypePersion>();

                SpriteRenderer destRenderer = item.spotToSnapTo.GetComponent<SpriteRenderer>();

                if (type.spotType == spotType && destRenderer != null)
                {
                    destRenderer.enabled = false;
                }


                if (type.spotType == spotType)
                {
                    item.spotToSnapTo.gameObject.SetActive(false);
                }

            }

        }
    }
}
