/*
 * Makes barrels that can be clicked to announce a choice and that glide to a new spot when given
 * one. On start, each barrel pushes its depth back by how far its height sits below the manager's
 * maximum Y, then records that position as its spot. ChangeSpot sets a new target, and Update
 * eases toward it until within 0.2 units, then snaps onto it.
 */
using UnityEngine;
using UniRx;

namespace BarrelsGame {
    public class Spot {
        public Vector3 position;

        public Spot(Vector3 position) {
            this.position = position;
        }
    }

    public class Barrel : MonoBehaviour {
        [System.NonSerialized]
        public Spot spot;

        public bool moving;

        Transform cachedTransform;

        public Sequence upSequence;

        public Sequence downSequence;

        public Sequence revealSequence;

        void Awake() {
            cachedTransform = transform;
        }

        // Use this for initialization
        void Start() {
            var barrelHeight = cachedTransform.position.y - BarrelsGameManager.instance.minYPosition;
            var percentAboveBase = barrelHeight / (BarrelsGameManager.instance.maxYPosition - BarrelsGameManager.instance.minYPosition);
            var percentBelowBase = 1 - percentAboveBase;
            // Example with minY 0, maxY 10 and a barrel at y 2.5: percentAboveBase is 0.25 and
            // percentBelowBase is 0.75, so Z becomes baseZPosition − 0.75 × maxBarrelZOffset; a
            // barrel at maxY keeps baseZPosition.
            var newZPosition = BarrelsGameManager.instance.baseZPosition - percentBelowBase * BarrelsGameManager.instance.maxBarrelZOffset;
            cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, newZPosition);
            // The adjusted position becomes the barrel's home spot, so later spot swaps carry
            // these depths between barrels.
            spot = new Spot(cachedTransform.position);
        }

        public void ChangeSpot(Spot spot) {
            this.spot = spot;
            moving = true;
        }

        void Update() {
            if(moving) {
                cachedTransform.position = MathHelper.CapLerp2D(cachedTransform.position, spot.position, 4.0f);
                // The final snap copies the spot's whole position, closing any gap the eased move
                // left in one step.
                if(MathHelper.Distance2D(cachedTransform.position, spot.position) < 0.2f) {
                    moving = false;
                    SnapToNewZ();
                }
            }
        }

        void SnapToNewZ() {
            cachedTransform.position = spot.position;
        }

        /// <summary>
        /// A click only raises a choice event carrying this barrel; listeners decide what happens
        /// next.
        /// </summary>
        void OnMouseDown() {
            BarrelChoiceEvent e = new BarrelChoiceEvent();
            e.barrel = this;
            Events.instance.Raise(e);
        }
    }
}
