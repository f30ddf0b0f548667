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
            // Off for the whole sweep, also when a snap mid-sweep restarts it after Close.
            this.owner.dragWithMouse.enabled = false;
            this.owner.sequenceToPlayOnSnap.Play();
            // Timer in seconds, e.g. 60 frames at 30 fps gives 2; integer fields would divide with
            // truncation.
            this.timer = this.owner.sequenceToPlayOnSnap.durationInFrames / this.owner.sequenceToPlayOnSnap.frameRate;
        }

        public override void Update()
        {
            this.timer -= Time.deltaTime;

            // When the sweep time runs out the piece returns home, and Close re-enables
            // dragging.
            if (this.timer < 0 )
            {
                this.owner.ChangeState(new FinalReturnState());
            }
        }

        public override void Close()
        {
            this.owner.dragWithMouse.enabled = true;
        }
    }
}
