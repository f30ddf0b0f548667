/*
 * Moves jumpTransform out and back along jumpDirection in a simple ballistic arc, measured from
 * the position it had at Start. Jump resets the height and sets the starting speed. Update applies
 * gravity each frame and ends the jump when the height drops below zero.
 */
using UnityEngine;
using System;

namespace GameBasics
{
    public class JumpSimple : MonoBehaviour
    {

        [NonSerialized]
        public float currentJumpHeightFromBase;
        [NonSerialized]
        public float currentJumpSpeed;
        bool _jumping;

        public Transform jumpTransform;

        public float jumpAmount = 0.7f;
        public float gravityAmount = 1.1f;
        public Vector3 jumpDirection = new Vector3(0, 1, 0);
        public bool jumping
        {
            get
            {
                return _jumping;
            }
        }
        Vector3 transOriginalPosition;

        void Start()
        {
            this.transOriginalPosition = this.jumpTransform.position;
            // Normalised so the height is a distance in world units, whatever length was entered.
            this.jumpDirection.Normalize();
        }

        public void Jump()
        {
            this.currentJumpHeightFromBase = 0;
            this.currentJumpSpeed = jumpAmount;
            this.UpdateJumpTransform();
            this._jumping = true;
        }

        void Update()
        {
            if (_jumping)
            {
                // With jumpAmount 0.7 and gravityAmount 1.1, the speed reaches zero after about
                // 0.64 s, the height peaks near 0.22 units, and the object lands after about 1.27
                // s.
                this.currentJumpSpeed -= this.gravityAmount * Time.deltaTime;
                this.currentJumpHeightFromBase = currentJumpHeightFromBase + this.currentJumpSpeed * Time.deltaTime;

                if (this.currentJumpHeightFromBase < 0)
                {
                    this.currentJumpHeightFromBase = 0;
                    this._jumping = false;
                }
                this.UpdateJumpTransform();
            }

        }

        void UpdateJumpTransform()
        {
            if(this.jumpTransform)
                this.jumpTransform.position = this.transOriginalPosition + (this.jumpDirection * this.currentJumpHeightFromBase);
        }
    }
}
