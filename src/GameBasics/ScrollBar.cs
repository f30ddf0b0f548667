/*
 * Keeps an ordered list of ScrollItems and a scroll position that wraps within one item spacing.
 * Each frame Update halves targetVelocity into xVelocity, and ScrollInternal advances the
 * position, moves an item between the ends of the list whenever the position leaves 0 to
 * itemSpacing, and writes each item's bar position, which ScrollItem.Update reads to place itself.
 * Scroll sets targetVelocity from drag deltas, and it decays afterwards. ProperlyInsert and
 * ProperlyRemove change the list and set every item bar-returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GameBasics
{
    public class ScrollBar : MonoBehaviour
    {
        private Transform cachedTransform;

        // the less items you have, the higher the itemspacing
        public float minItemSpacing = 2f;
        public float minBarLength = 22f;

        /// <summary>
        /// Span of all items, never below minBarLength; ScrollItem snaps an item straight back when
        /// it is farther than 0.6 of this from its slot.
        /// </summary>
        public float barLength { get; private set; }

        float maxScrollVelocity = 70f;

        float xVelocity;

        float itemSpacing;

        public int centerWhenLessThan = 4;

        float scrollPosition;
        
        public float targetVelocity;

        public bool fadeItemsAtEdges;
        public float fadeStartDistance = 5f;
        public float fadeEndDistance = 6f;

        public List<ScrollItem> scrollItems = new List<ScrollItem>();

        void Update()
        {
            if (scrollItems.Count <= 1)
            {
                xVelocity = 0f;
            }

            else
            {
                xVelocity = 0.5f * targetVelocity;
            }

            ScrollInternal();
            
            // Decays by 24 units per second each second, so a target of 12 reaches zero after half
            // a second without new Scroll calls.
            targetVelocity = Mathf.MoveTowards(targetVelocity, 0f, 24f * Time.deltaTime);
        }

        void Awake()
        {
            // ScrollItem divides by the difference of the two fade distances, so equal values
            // would divide by zero.
            if(fadeItemsAtEdges && fadeStartDistance == fadeEndDistance)
            {
                Debug.LogError("fadeStartDistance and FadeEndDistance cannot be equal");
                fadeItemsAtEdges = false;
            }
        }

        void Start()
        {
            itemSpacing = minItemSpacing;
            int i = 0;
            Debug.Log("Initing scroll items");
            foreach (ScrollItem item in scrollItems)
            {
                item.scrollBar = this;
                item.originalScrollBarIndex = i;
                item.xOffset = item.cachedTransform.localPosition.x;
                i++;
            }
        }

        void ScrollInternal()
        {
            scrollPosition += xVelocity * Time.deltaTime;

            RecalculateBarLength();

            // The position is reset to zero and then raised by one spacing, so with spacing 2 a
            // position of -0.1 becomes 2.
            if(scrollPosition < 0f)
            {
                scrollPosition = 0f;

                // move item from scroll item front to back
                ScrollItem item = scrollItems[0];
                scrollItems.RemoveAt(0);
                scrollItems.Add(item);

                scrollPosition += itemSpacing;

                // A wrapped item jumps across the bar, so one still gliding back is attached at
                // once instead of lerping across.
                if(item.GetAttachedMode() == ScrollItem.AttachedMode.returning)
                {
                    item.Attach();
                }
            }
            else if(scrollItems.Count > 0 && scrollPosition > itemSpacing)
            {
                ScrollItem item = scrollItems[scrollItems.Count - 1];
                scrollItems.RemoveAt(scrollItems.Count - 1);
                scrollItems.Insert(0, item);

                scrollPosition -= itemSpacing;

                if(item.GetAttachedMode() == ScrollItem.AttachedMode.returning)
                {
                    item.Attach();
                }
            }

            // Each item sits one spacing after the previous one, shifted by half the bar so the
            // bar is centred on zero; 3 items with a 22 bar get spacing 7.33, so at position 1
            // they sit at -10, -2.67 and 4.67.
            int counter = 0;
            foreach (ScrollItem item in scrollItems)
            {
                item.scrollBarPosition = scrollPosition + (itemSpacing * counter);
                item.offsetScrollBarPosition = item.scrollBarPosition - barLength / 2f;
                counter++;
            }
        }

        public void ProperlyInsert(int index, ScrollItem scrollItem)
        {

            // Recalculating before the insert means the spacing and the centring check use the
            // count without the new item.
            RecalculateBarLength();

            if(scrollItems.Count < centerWhenLessThan)
            {
                scrollPosition = itemSpacing / 2f;
            }
            scrollItems.Insert(index, scrollItem);

            foreach (ScrollItem item in scrollItems)
            {
                item.BarReturn();
            }
        }

        public void ProperlyInsertAtCenter(ScrollItem scrollItem)
        {
            // Integer division already truncates, so 5 items give index 2 and 4 items give 2.
            ProperlyInsert(Mathf.RoundToInt(scrollItems.Count / 2), scrollItem);
        }

        public void ProperlyRemove(ScrollItem scrollItem)
        {
            scrollItems.Remove(scrollItem);

            RecalculateBarLength();

            if(scrollItems.Count < centerWhenLessThan)
            {
                scrollPosition = itemSpacing / 2f;
            }

            foreach (ScrollItem item in scrollItems)
            {
                item.BarReturn();
            }
        }

        void RecalculateBarLength()
        {
            // Example: 4 items at spacing 2 give 8, below 22, so the bar is 22 and spacing becomes
            // 5.5. Spacing returns to the minimum when the bar grows above the minimum again.
            barLength = minItemSpacing * scrollItems.Count;
            itemSpacing = minItemSpacing;

            if (minBarLength > barLength)
            {
                barLength = minBarLength;
                if (scrollItems.Count > 0)
                {
                    itemSpacing = barLength / scrollItems.Count;
                }
            }
        }

        public void StopScrolling()
        {
            targetVelocity = 0;
        }

        public void Scroll(float scrollDelta)
        {
            // if scale of items has been changed, alter the scrollDelta accordingly
            if (scrollItems.Count > 0)
            {
                scrollDelta *= scrollItems[0].transform.lossyScale.x;
            }
            
            // Turns a per-frame delta into a per-second velocity clamped to plus or minus 70; a
            // delta of 0.5 at 0.02 s gives 25, and Update then moves at half that.
            float velocity = scrollDelta / Time.deltaTime;
            velocity = Mathf.Clamp(velocity, maxScrollVelocity * -1, maxScrollVelocity);
            targetVelocity = velocity;
            
        }
        
    }

}
