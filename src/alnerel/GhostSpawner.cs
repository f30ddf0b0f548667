/*
 * On the first entry of a Player-tagged collider, activates the assigned ghost object and disables
 * this object's BoxCollider2D so the trigger cannot fire again.
 */
using UnityEngine;

namespace alnerel
{
    public class GhostSpawner : MonoBehaviour
    {

        public GameObject enableGhost;
        public Element spawnGhostSound;

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == "Player")
            {
                enableGhost.SetActive(true);
                GetComponent<BoxCollider2D>().enabled = false;
            }
        }

    }

}
