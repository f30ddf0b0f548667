/*
 * Clicking the spot releases it in taken, hides it and lowers the manager's score.
 */
using UnityEngine;
using SilhouetteGame;
namespace GameBasics
{
    public class ReturnSpot : MonoBehaviour
    {
        public SpotToSnapTaken taken;
        BoxCollider2D box;
        SpriteRenderer sprite;
        public SilhouetteGameManager manager;

        void Start()
        {
            this.box = this.GetComponent<BoxCollider2D>();
            this.sprite = this.GetComponent<SpriteRenderer>();
        }

        void OnMouseDown()
        {
            this.taken.ReleaseSpot(this.transform);
            // Disabling the collider also stops further OnMouseDown calls until it is turned back
            // on.
            this.box.enabled = false;
            this.sprite.enabled = false;
            this.manager.ScoreDecrement();
        }
    }
}
