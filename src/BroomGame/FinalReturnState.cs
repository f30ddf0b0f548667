/*
 * Eases the owner's transform back to its original position each frame with MathHelper.CapLerp at
 * the drag return speed. Once it is within 2 units, it snaps exactly onto the target, calls the
 * owner's OnFinished to raise the placed event, and hands control back to a fresh DraggingState.
 * Init copies everything it needs from the owner, so it must run before Update; ChangeState
 * guarantees this.
 */
using UnityEngine;

namespace BroomGame
{
    public class FinalReturnState : FSMState
    {
        private bool returning;
        private OnSnapBehaviour owner;
        private Vector3 targetPosition;
        float returnSpeed;
        Transform transform;

        public FinalReturnState()
        {

        }

        public override void Init(OnSnapBehaviour owner)
        {
            this.owner = owner;
            this.returning = true;
            this.targetPosition = this.owner.GetOriginalPosition();
            this.transform = this.owner.GetTransform();
            this.returnSpeed = owner.GetReturnSpeed();
        }

        public override void Update()
        {
            if (this.returning)
            {
                 MoveTowardsTarget();

                 if (CloseEnoughToTarget())
                 {
                     Debug.Log("CloseEnoughToTarget");
                     // The flag is cleared before ChangeState, so this state does nothing if
                     // Update reaches it again after it has been replaced.
                     this.returning = false;
                     this.transform.position = this.targetPosition;
                     this.owner.OnFinished();
                     this.owner.ChangeState(new DraggingState());
                 }
            }
        }

        private void MoveTowardsTarget()
        {
            this.transform.position = MathHelper.CapLerp(this.transform.position, this.targetPosition, returnSpeed);
        }

        private bool CloseEnoughToTarget()
        {
            // The threshold is in world units. For example, from 1.5 units away the piece jumps
            // the rest of the way in one frame.
            return Vector3.Distance(this.transform.position, this.targetPosition) < 2f;
        }
    }
}
