/*
 * Moves the object toward a mouse click with a LeanTween move whose duration is distance divided
 * by walkSpeed, so the speed stays the same for any distance. A new click cancels the running
 * tween, and clicks are ignored for 0.2 seconds after each one. While enabled, a TimeCounter
 * samples the position every 0.1 seconds into a stack that BackUp pops to step the object back,
 * and Reset returns it to its first position. startMove and stopMove are optional callbacks around
 * a move; a collision stops the move and asks the other object to play an animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBasics;


namespace alnerel {
    public class WalkToMouseOnly : MonoBehaviour {
        #region Properties
        public float walkSpeed = 20f;
        Transform t;
        Rigidbody2D rigid;
        Vector3 currentMove;
        bool gaveup = false;
        bool clicked = false;
        TimeCounter tc;
        Vector3 mousePoint;
        float originalz;
        Vector3 lastPosition;
        float lastDeltaTime;
        bool freeMove = false;
        /// <summary>
        /// Starts with the Awake position and only gets positions more than 0.03 away from the last
        /// stored one.
        /// </summary>
        Stack<Vector3> historyPos = new Stack<Vector3>();
        LTDescr token;
        public Action startMove;
        public Action stopMove;
        Vector3 startPoint;
        #endregion

        #region Methods

        private void Awake () {
            t = transform;
            currentMove = t.position;
            rigid = GetComponent<Rigidbody2D>();
            originalz = t.position.z;
            mousePoint = t.position;
            lastPosition = t.position;
            lastDeltaTime = Time.deltaTime;
            startPoint = t.position;
            historyPos.Push(startPoint);
        }
        private void OnEnable()
        {
            clicked = false;
            // OnDisable clears the counter and a cleared one can't restart, so each enable makes a
            // new one. Every 0.1 seconds the position is sampled into the history, and AddPos
            // reschedules itself, so sampling repeats until the counter is cleared.
            tc = new TimeCounter();
            tc.AddActionReletive(.1f, () => {
                AddPos();
            });
        }
        private void OnDisable()
        {
            CancelToken();
            tc.Clear();
        }
        void AddPos()
        {
            if (historyPos.Count == 0)
            {
                tc.AddActionReletive(.1f, () => {
                    AddPos();
                });
                return;
            }
            if (Vector3.Distance(t.position, historyPos.Peek()) > .03)
                historyPos.Push(t.position);
            tc.AddActionReletive(.1f, () => {
                AddPos();
            });
        }
        void CancelToken()
        {
            if(token!=null)
            LeanTween.cancel(token.id);
        }
        public void StopMe() {
            currentMove = t.position;
            mousePoint = t.position;
            CancelToken();
        }
        public void Reset()
        {
            CancelToken();
            // stopMove is invoked only when it has a subscriber.
            if (stopMove != null)
                stopMove();
            t.position = startPoint;
            
        }
        // Update is called once per frame
        void Update () {
            if (!clicked && Input.GetMouseButtonDown (0)) {
                 mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)); 
                mousePoint.z = originalz;
                 // For example, a click 10 units away at walkSpeed 20 gives a 0.5 second tween.
                 float timeApart = Vector3.Distance(mousePoint, t.position) / walkSpeed;
                CancelToken();
                token=LeanTween.move(gameObject, mousePoint, timeApart);
                if (startMove != null)
                    startMove();
                // stopMove is read at this point, so a callback assigned later does not run when
                // this tween completes.
                token.onComplete = stopMove;
                gaveup = false;
                freeMove = true;
                clicked = true;
                // Resets the click guard after 0.2 seconds, so quick repeated clicks don't restart
                // the tween.
                tc.AddActionReletive(.2f, () => clicked = false);
                
            }
            lastDeltaTime = Time.deltaTime;
            lastPosition = t.position;
        }

        void OnCollisionEnter2D(Collision2D coll)
        {
            CancelToken();
            if (stopMove != null)
                stopMove();
            StopMe();
            // DontRequireReceiver lets objects without a PlayAnim method be hit without an error.
            coll.gameObject.SendMessage("PlayAnim", SendMessageOptions.DontRequireReceiver);

        }
        public void BackUp()
        {
            // The first entry is never popped, so backing up repeatedly ends at the Awake
            // position.
            if (historyPos.Count > 1)
                historyPos.Pop();
            t.position = historyPos.Peek();
        }
        #endregion
    }
}
