/*
 * Makes this object's MoveConstant copy another MoveConstant's move vector and inert state when
 * Play is called, optionally jumping to that object's position plus an offset. Awake and Stop hold
 * it still.
 */
using UnityEngine;
using GameBasics;

namespace GameBasics
{
    [RequireComponent(typeof(MoveConstant))]
    public class MatchMoveConstantElement : Element
    {
        public MoveConstant moveConstantToMatch;
        MoveConstant moveConstant;
        public bool alsoMatchPosition;
        public Vector3 positionOffset;
        private void Awake()
        {
            this.moveConstant = GetComponent<MoveConstant>();
            this.moveConstant.inert = true;
        }

        public override void Play()
        {
            this.moveConstant.inert = this.moveConstantToMatch.inert;
            // The values are copied once per Play; later changes to the source are not followed.
            this.moveConstant.moveVector = this.moveConstantToMatch.moveVector;

            if (this.alsoMatchPosition)
            {
                this.transform.position = this.moveConstantToMatch.transform.position + this.positionOffset;
            }
        }

        public override void Stop()
        {
            this.moveConstant.inert = true;
        }

    }
}
