/*
 * When a Player-tagged collider enters, shows and plays the victory animation and hides the aladin
 * object and every listed ghost; the trigger stays enabled, so this repeats on re-entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alnerel
{
    public class GetLamp : MonoBehaviour
    {
        public GameObject victAni;
        public Sequence victSeq;

        public GameObject aladin;
        public List<GameObject> ghosts;

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.tag == "Player")
            {
                victAni.SetActive(true);
                victSeq.Play();
                aladin.SetActive(false);

                foreach (var v in ghosts)
                {
                    v.SetActive(false);
                }
            }
        }

    }

}
