/*
 * Holds a ghost at constant speed, turns it to face its velocity each physics step, and plays the
 * turn sound when the heading changes. The push in Start only picks the direction, since
 * FixedUpdate rescales the speed.
 */
using UnityEngine;

namespace alnerel
{
	public class Ghost : MonoBehaviour {

		Rigidbody2D rb;
		public float constVelocity;
		public Vector2 initalVelocidy;

        float latestDirection;

		public Element ghostTurnSound;

        public float rotateSpeed = 2f;

		void Start () 
		{
			rb = GetComponent<Rigidbody2D>();
			rb.AddForce(initalVelocidy );
		}
		
		void FixedUpdate () 
		{
            rb.velocity = rb.velocity.normalized * constVelocity;

            var v = rb.velocity;
            float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;

            rb.MoveRotation(angle);

            if(latestDirection != angle && ghostTurnSound != null)
			{
				ghostTurnSound.Play();
				latestDirection = angle;
			}


        }
    }

}
