/*
 * Base state for OnSnapBehaviour's machine: ChangeState calls Close on the old state and then Init
 * on the new one; Update runs once per frame.
 */
using UnityEngine;

namespace BroomGame
{
    public class FSMState
    {
	    public FSMState ()
	    {
	
	    }

        public virtual void Init(OnSnapBehaviour owner)
        {

        }

        public virtual void Update()
        {

        }

        public virtual void Close()
        {

        }
    }
}
