/*
 * Spawns a fireball at castPoint whenever a sense response reports the player, pushing it toward
 * the player with a force of the offset times castVelocity.
 */
using GameBasics;
using UniRx;
using UnityEngine;

namespace alnerel
{
    public class WizMindFireball : AIMind
    {

        public GameObject fireballPrefab;
        public Transform castPoint;
        public float castVelocity=10;
        public override void AnalyzeSenseResponse(AISense.SenseResponse response)
        {
            if (response.responseType == entityType.player)
            {
                SendFireball(response.returned);
            }
        }

        public void SendFireball(GameObject target)
        {
            var dir = target.transform.position - castPoint.position;
            var fb = GameObject.Instantiate(fireballPrefab);
            fb.transform.position = castPoint.position;
            var rb=fb.GetComponent<Rigidbody2D>();

            // The offset is not normalized, so farther targets get a stronger push.
            rb.AddForce(dir * castVelocity);
        }


    }
}
