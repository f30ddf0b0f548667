/*
 * Lets a drag on this object scroll the assigned ScrollBar: the x part of each mouse-moved delta
 * from the sibling Selectable is passed on, only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameBasics
{
    [RequireComponent(typeof(Selectable))]
    public class ScrollBarArea : MonoBehaviour
    {
        public ScrollBar scrollBar;

        public Transform cachedTransform;

        Selectable selectable;

        /// <summary>
        /// Fetched in Awake so it is ready when OnEnable subscribes.
        /// </summary>
        void Awake()
        {
            selectable = GetComponent<Selectable>();
        }

        void Start()
        {
            cachedTransform = transform;
        }


        void OnMouseMoved(Vector3 delta)
        {
            scrollBar.Scroll(delta.x);
        }

        void OnEnable()
        {
            selectable.mouseMovedEvent += OnMouseMoved;
        }

        void OnDisable()
        {
            selectable.mouseMovedEvent -= OnMouseMoved;
        }
        
    }

    [RequireComponent(typeof(Selectable))]
    public class ScrollPosition
    {
        public float position;
    }
}
