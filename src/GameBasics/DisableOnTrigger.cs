/*
 * Deactivates the assigned object once a collider tagged Player enters this object's 2D trigger.
 */
using UnityEngine;

namespace GameBasics
{
    public class DisableOnTrigger : MonoBehaviour
    {
        public GameObject obj;

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == "Player")
            {
                obj.SetActive(false);
            }

        }


    }
}
