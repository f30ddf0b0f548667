/*
 * Rocks the object back and forth about the z axis, flipping direction at shrinking intervals
 * until it stops and restores the rotation saved by StartJiggle.
 */
using UnityEngine;
using GameBasics;

namespace GameBasics
{
    public class Jiggle : MonoBehaviour
    {
        bool jiggling;
        public float startingJiggleSpeed = 100;
        Quaternion startingRotation;
        public float startingJiggleSetTimerAmount = 0.05f;
        public float jiggleSetTimerAmount = 0.1f;
        private float jiggleTimer = 0.1f;
        private float jiggleSpeed = 10;

        void Start()
        {

        }

        public void StartJiggle()
        {
            this.jiggling = true;
            this.jiggleSpeed = this.startingJiggleSpeed;
            // The public jiggleSetTimerAmount is overwritten here and then shrinks, so every
            // jiggle starts from the same interval.
            this.jiggleSetTimerAmount = this.startingJiggleSetTimerAmount;
            this.jiggleTimer = this.jiggleSetTimerAmount;
            this.startingRotation = transform.rotation;
        }

        void Update()
        {
            if (jiggling)
            {
                transform.rotation *= Quaternion.Euler(0, 0, jiggleSpeed * Time.deltaTime);
                jiggleTimer -= Time.deltaTime;
                if (jiggleTimer < 0)
                {
                    this.jiggleSetTimerAmount -= 0.01f;
                    // The first swing lasts one interval from the centre; later swings last twice
                    // the interval so they cross both sides. Starting from 0.05, the swings last
                    // 0.05, then about 0.08, 0.06, 0.04 and 0.02 seconds, until the interval falls
                    // below zero.
                    jiggleTimer = this.jiggleSetTimerAmount*2;
                    jiggleSpeed = -jiggleSpeed;
                    if (jiggleSetTimerAmount < 0)
                        StopJiggle();
                }
            }

        }

        public void StopJiggle()
        {
            this.jiggling = false;
            this.transform.rotation = this.startingRotation;
        }

    }
}
