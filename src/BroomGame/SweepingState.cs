using UnityEngine;

namespace BroomGame
{
    public class SweepingState : FSMState
    {
        private OnSnapBehaviour owner;
        private float timer;

        public SweepingState()
        {

        }

        public override void Init(OnSnapBehaviour owner)
        {
            this.owner = owner;
            this.owner.sequenceToPlayOnSnap.Play();
            // Timer in seconds, e.g. 60 frames at 30 fps gives 2; integer fields would divide with
            // truncation.
            this.timer = this.owner.sequenceToPlayOnSnap.durationInFrames / this.owner.sequenceToPlayOnSnap.frameRate;
        }

        public override void Update()
        {
            this.timer -= Time.deltaTime;

            // When the sweep time runs out the piece goes back to dragging, which Close
            // re-enables.
            if (this.timer < 0 )
            {
                this.owner.ChangeState(new DraggingState());
            }
        }

        public override void Close()
        {
            this.owner.dragWithMouse.enabled = true;
        }
    }
}
