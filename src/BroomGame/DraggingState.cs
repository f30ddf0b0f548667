/*
 * Idle state of the broom-piece state machine: its Init does nothing, and its Update is the
 * inherited empty one.
 */
using UnityEngine;

namespace BroomGame
{
    public class DraggingState : FSMState
    {
	    public DraggingState ()
	    {	
            
	    }

        public override void Init(OnSnapBehaviour owner)
        {
            
        }
    }
}
