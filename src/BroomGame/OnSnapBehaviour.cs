/*
 * Runs a draggable piece through a small state machine. The piece starts in DraggingState,
 * switches to SweepingState whenever its SnapToSpot reports a snap, and the states then move it on
 * to FinalReturnState and back to dragging. Update forwards every frame to the current state, and
 * ChangeState closes the old state before initializing the new one. The states read the home
 * position, the cached transform and the drag return speed through the getters. OnFinished raises
 * a PiecePlacedEvent tagged with gameType.
 */
using System;
using UnityEngine;
using GameBasics;

/*
 * Applied to a item piece
 * Can be dragged onto a board and can snap into position
 */

namespace BroomGame
{
	public class OnSnapBehaviour : MonoBehaviour
	{
        private SnapToSpot snapToSpot;
       [NonSerialized] public DragWithMouse dragWithMouse;

        private Transform cachedTransform;
        private Vector3 originalPosition;
        private FSMState state;

        public GameType gameType;
        public Sequence sequenceToPlayOnSnap;
       
		void Awake()
		{
            this.snapToSpot = GetComponent<SnapToSpot>();
            this.snapToSpot.automaticallySnap = false;
            // onlySnapOnce is off, so a piece that has returned home can snap again and start
            // another sweep.
            this.snapToSpot.onlySnapOnce = false;

            this.dragWithMouse = GetComponent<DragWithMouse>();

            cachedTransform = this.transform;
            // The home position is captured in Awake, before any dragging, and FinalReturnState
            // returns the piece to it.
            this.originalPosition = cachedTransform.position;
            // Setting the first state here ensures state is not null when OnSnapped reads its
            // type.
            this.ChangeState(new DraggingState());
		}

        void OnEnable()
        {
            this.snapToSpot.snappedToSpotEvent += OnSnapped;
        }

        void OnDisable()
        {
            this.snapToSpot.snappedToSpotEvent -= OnSnapped;
        }
       
        void OnSnapped (Transform spot)
        {
            Debug.Log("SNAPPPED!");
            // Dragging is cut here and again by SweepingState.Init; SweepingState.Close turns it
            // back on.
            if (this.state.GetType() == typeof(DraggingState))
            {
                this.dragWithMouse.enabled = false;
            }
            
            // A snap in any state, including mid-sweep, starts a new SweepingState; the old
            // state's Close runs first.
            ChangeState(new SweepingState()); 
        }

        void Update()
        {
            if (this.state != null)
                this.state.Update();
        }
        
        /// <summary>
        /// Close runs before the new Init. SweepingState.Close re-enables dragging, and the next
        /// state's Init may turn it off again.
        /// </summary>
        public void ChangeState(FSMState newState)
        {
            if (this.state != null)
            {
                this.state.Close();
            }

            this.state = newState;
            newState.Init(this);
        }

        public SnapToSpot GetSnapToSpot()
        {
            return this.snapToSpot;
        }

        public float GetReturnSpeed()
        {
            return this.dragWithMouse.returnSpeed;
        }

        public Vector3 GetOriginalPosition()
        {
            return this.originalPosition;
        }

        public Transform GetTransform()
        {
            return this.cachedTransform;
        }

        public void OnFinished()
        {
            Debug.Log("OnFinished");
            PiecePlacedEvent pieceReturnedEvent = new PiecePlacedEvent();
            pieceReturnedEvent.gameType = this.gameType;
            Events.instance.Raise(pieceReturnedEvent);
        }
	}
}
