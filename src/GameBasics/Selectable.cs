/*
 * Tracks a mouse drag that starts on this object's collider. OnMouseDown marks it selected,
 * records the world-space press point and its offset from the object, then raises selectedEvent
 * and a zero mouseMovedEvent. While selected, each Update converts the mouse to world space,
 * raises mouseMovedEvent with any non-zero change since the last frame, and unselects once button
 * 0 is up, raising mouseReleasedEvent.
 */
using UnityEngine;

namespace GameBasics
{
    public delegate void MouseReleasedEventHandler();
    public delegate void SelectedEventHandler();
    public delegate void MouseMovedEventHandler(Vector3 delta);

    public class Selectable : MonoBehaviour
    {
        Camera myCamera;

        public Transform cachedTransform;

        public bool selected;

        public Vector3 mouseWorldPosition;
        Vector3 lastMousePosition;

        public Vector3 mouseDelta;

        Vector3 selectedOffset;

        public event MouseReleasedEventHandler mouseReleasedEvent;
        public event SelectedEventHandler selectedEvent;
        public event MouseMovedEventHandler mouseMovedEvent;

        void Start()
        {
            myCamera = Camera.main;
            cachedTransform = transform;
        }
        
        void Update()
        {
            if (selected)
            {
                mouseWorldPosition = myCamera.ScreenToWorldPoint(Input.mousePosition);

                mouseDelta = mouseWorldPosition - lastMousePosition;

                if (mouseDelta != Vector3.zero)
                {
                    InvokeMouseMoved(mouseDelta);
                }
                
                lastMousePosition = mouseWorldPosition;

                // Movement is delivered before the release check, so the final frame's motion
                // reaches listeners before mouseReleasedEvent.
                if (!Input.GetMouseButton(0))
                {
                    UnSelect();   
                }
            }
        }
        
        public void UnSelect()
        {
            selected = false;

            InvokeMouseReleased();
        }

        public Vector3 GetSelectedOffset()
        {
            return selectedOffset;
        }

        void OnMouseDown()
        {
            selected = true;
            mouseWorldPosition = myCamera.ScreenToWorldPoint(Input.mousePosition);
            lastMousePosition = mouseWorldPosition;
            selectedOffset = mouseWorldPosition - cachedTransform.position;

            // Selected fires first so ScrollItem records dragStart before the zero move, which
            // then falls within y tolerance and calls Scroll(0), stopping any scroll in progress.
            InvokeSelected();

            InvokeMouseMoved(Vector3.zero);
        }
        
        
        void InvokeSelected()
        {
            if (selectedEvent != null)
            {
                selectedEvent();
            }
        }

        void InvokeMouseReleased()
        {
            if (mouseReleasedEvent != null)
            {
                mouseReleasedEvent();
            }
        }

        void InvokeMouseMoved(Vector3 delta)
        {
            if (mouseMovedEvent != null)
            {
                mouseMovedEvent(delta);
            }
        }
        
    }
}
