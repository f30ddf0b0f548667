/*
 * Hides each collider entering this trigger whose tag matches its own, reports the catch to the
 * manager and queues the object for reset.
 */
using UnityEngine;

namespace gemGame
{
    public class CatchColliders : MonoBehaviour 
    {
        public CatchGemsManager manager;
        
        void Start () 
        {
            // Disables itself at startup, so no triggers fire until it is activated again.
            gameObject.SetActive(false);
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            if (col.tag != gameObject.tag)
            {
                return;
            }

            col.gameObject.SetActive(false);
            manager.CaughtGem();
            manager.gemsToReset.Add(col.gameObject);
        }

    }
}
