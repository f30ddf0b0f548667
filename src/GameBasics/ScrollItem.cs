using UnityEngine;
using System.Linq;

namespace GameBasics
{
    /// <summary>
    /// A piece on the strip: attached follows its slot, returning and barReturning ease towards it,
    /// unattached follows the pointer.
    /// </summary>
    public class ScrollItem : MonoBehaviour
    {
        public ScrollBar scrollBar;

        public float xOffset;

        public Transform cachedTransform;

        public int originalScrollBarIndex = -1;

        Selectable selectable;
        SnapToSpot snapToSpot;

        public enum AttachedMode
        {
            attached,
            unattached,
            returning,
            barReturning
        }

        AttachedMode attachedMode;

        float startingYPosition;

        // used to keep the correct z position
        float startingZPosition;

        public float scrollBarPosition;

        public float offsetScrollBarPosition;

        // got the correct output, Used to feedback to user if its been correct
        bool snapped;
        
        // used to ignore tolerance in the x axis
        public float yTolerance = 2f;

        public int currentCycle;

        bool justStartedReturning;

        public bool useScaleForDrag = true;
        public Vector3 scaleForDrag = new Vector3(1f, 1f, 1f);

        public bool bringToFrontOnSelect = true;
        public float frontZOffset = -2f;

        void Awake()
        {
            selectable = GetComponent<Selectable>();
            snapToSpot = GetComponent<SnapToSpot>();
            cachedTransform = transform;

            cachedSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        Vector3 dragStart;

        Vector3 originalScale;

        void Start()
        {
            originalScale = transform.localScale;

            // only ever needed to be tested with x axis
            startingYPosition = cachedTransform.localPosition.y;
            startingZPosition = cachedTransform.localPosition.z;

            // Attach restores this depth, undoing the bring-to-front offset applied while
            // dragging.
            originalZPosition = transform.localPosition.z;
        }

        void Update()
        {
            Vector3 position = new Vector3(offsetScrollBarPosition, startingYPosition, transform.localPosition.z);

            if (attachedMode == AttachedMode.attached)
            {
                cachedTransform.localPosition = position;

                if (scrollBar.fadeItemsAtEdges)
                {
                    CalculateFadeAmount();
                }
            }

            // lerp it to its position and only attach once you are there
            else if (attachedMode == AttachedMode.returning)
            {
                cachedTransform.localPosition = MathHelper.CapLerp(cachedTransform.localPosition, position, 4f);

                // justStartedReturning holds off attaching for one frame, so a piece already near
                // its slot still gets the barReturning or returning state for that frame.
                if (Vector3.Distance(cachedTransform.localPosition, position) < 0.5f && !justStartedReturning)
                {
                    Attach();
                }
            }

            else if (attachedMode == AttachedMode.barReturning)
            {
                // if we are flinging the bar really hard to one side, dont bother lerping the items, since they will obviously be off screen
                // so in this case, just snap them back
                if(Mathf.Abs(cachedTransform.localPosition.x - offsetScrollBarPosition) > 0.6f * scrollBar.barLength)
                {
                    Attach();
                }

                // otherwise, have a nice, slow lerp to follow the bar to its new position
                else
                {
                    cachedTransform.localPosition = MathHelper.CapLerp(cachedTransform.localPosition, position, 4f);
                }

                // snap them back into the bar once they are very close
                if (Vector3.Distance(cachedTransform.localPosition, position) < 0.5f && !justStartedReturning)
                {
                    Attach();
                }
            }

            justStartedReturning = false;
        }

        void CalculateFadeAmount()
        {
            // Fade runs from 0 at fadeStartDistance to 1 at fadeEndDistance; with 5 and 6, x = 5.5
            // gives alpha 0.5.
            if(cachedTransform.localPosition.x > scrollBar.fadeStartDistance)
            {
                // divies by the fade distance
                float fadeAmount = (cachedTransform.localPosition.x - scrollBar.fadeStartDistance) / (scrollBar.fadeEndDistance - scrollBar.fadeStartDistance);

                // clamp it to one
                fadeAmount = Mathf.Min(1f, fadeAmount);

                SetSpriteFade(fadeAmount);
            }
            else if (cachedTransform.localPosition.x < -scrollBar.fadeStartDistance)
            {
                // since this is negative, flip it to positive
                float fadeAmount = (cachedTransform.localPosition.x + scrollBar.fadeStartDistance) / (scrollBar.fadeStartDistance - scrollBar.fadeEndDistance);

                fadeAmount = Mathf.Min(1f, fadeAmount);

                SetSpriteFade(fadeAmount);
            }
            else
            {
                SetSpriteFade(0f);
            }
        }

        void SetSpriteFade(float fadeAmount)
        {
            Color color = cachedSpriteRenderer.color;
            float alpha = 1f - fadeAmount;
            cachedSpriteRenderer.color = new Color(color.r, color.g, color.b, alpha);
        }

        void OnMouseMoved(Vector3 delta)
        {
            // dont do anything once the mouse button has been released
            if (selectable.selected && !Input.GetMouseButton(0))
            {
                return;
            }

            if (attachedMode != AttachedMode.unattached)
            {
                // Only a vertical pull beyond yTolerance pulls the piece out; smaller moves scroll
                // the strip instead.
                if (Mathf.Abs(selectable.mouseWorldPosition.y - dragStart.y) > yTolerance)
                {
                    Detach();

                    transform.position += delta;
                }
                else
                {
                    scrollBar.Scroll(delta.x);
                }


            }

            // else just move it with the mouse
            else
            {
                transform.position += delta;
            }
            
        }

        public AttachedMode GetAttachedMode()
        {
            return attachedMode;
        }

        void OnFailedToSnap()
        {
            if (attachedMode == AttachedMode.unattached)
            {
                Return();
            }
        }

        void OnWrongSpot(Transform wrongSpot)
        {
            if (attachedMode == AttachedMode.unattached)
            {
                Return();
            }
        }

        public void BarReturn()
        {
            attachedMode = AttachedMode.barReturning;

            justStartedReturning = true;
        }

        public void Return()
        {
            snapped = false;

            // Guards against inserting the same piece twice.
            if (!scrollBar.scrollItems.Contains(this))
            {
                scrollBar.ProperlyInsertAtCenter(this);
            }
            else
            {
                Debug.LogWarning("already in scroll bar");
            }

            attachedMode = AttachedMode.returning;
        }

        float originalZPosition;

        /// <summary>
        /// Takes the piece off the strip and puts it under the pointer; removing it relayouts the
        /// rest of the bar.
        /// </summary>
        public void Detach()
        {
            // move to selected mouse position
            transform.position = new Vector3(
                selectable.mouseWorldPosition.x,
                selectable.mouseWorldPosition.y,
                transform.position.z);

            if(bringToFrontOnSelect)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 
                    transform.localPosition.z + frontZOffset);
            }


            if (useScaleForDrag)
            {
                transform.localScale = scaleForDrag;
            }

            // temp stop scrolling while we are dragging the item, sad hack but it works.
            scrollBar.StopScrolling();

            scrollBar.ProperlyRemove(this);
            
            // fade sprite back to normal
            SetSpriteFade(0f);

            attachedMode = AttachedMode.unattached;
        }
        
        public void Attach()
        {
            transform.localPosition = new Vector3(
                transform.localPosition.x,
                transform.localPosition.y,
                originalZPosition);

            attachedMode = AttachedMode.attached;
            transform.localScale = originalScale;
        }

        void OnSnappedToSpot(Transform spot)
        {
            snapped = true;
        }

        void OnSelect()
        {
            dragStart = selectable.mouseWorldPosition;
        }
        
        bool enabledOnceAlready;

        void OnEnable()
        {
            snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
            selectable.mouseMovedEvent += OnMouseMoved;
            selectable.selectedEvent += OnSelect;
            snapToSpot.failedToSnapEvent += OnFailedToSnap;
            snapToSpot.wrongSpotEvent += OnWrongSpot;

            // insert into scroll bar after enabled, but only if its been enabled before
            // maybe I'm using this dynamically, in which case I dont want it to reinsert at the centre
            if(scrollBar && enabledOnceAlready)
            {
                scrollBar.ProperlyInsertAtCenter(this);
            }

            enabledOnceAlready = true;
        }

        // remove from scrollbar before disabling
        void OnDisable()
        {
            snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
            selectable.mouseMovedEvent -= OnMouseMoved;
            selectable.selectedEvent -= OnSelect;
            snapToSpot.failedToSnapEvent -= OnFailedToSnap;
            snapToSpot.wrongSpotEvent -= OnWrongSpot;

            // disable from scroll bar
            if (scrollBar)
            {
                scrollBar.ProperlyRemove(this);
            }
        }
        
        SpriteRenderer cachedSpriteRenderer;
        
    }
}
