/*
 * On each page start, shows every item's inactive sprite with its collider off. It then queues one
 * TimeCounter action per item, with delays of 1, 2, 3 and so on, that restores the active sprite
 * and enables the collider.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;
using GameBasics;
namespace prize
{
    [System.Serializable]
    public class SpritesAndData
    {
        public Sprite active;
        public Sprite inactive;
        public SpriteRenderer obj;
        public int id;
    }

    public class ProgressiveEnable : MonoBehaviour
    {
        public List<SpritesAndData> data = new List<SpritesAndData>();

        private TimeCounter tc;

        // Use this for initialization
        void Start()
        {
            PageEvents.instance.pageStart.Subscribe(_ => this.CheckNSet()).DisposeWith(this.gameObject);
            this.gameObject.EnsureComponentB<TimePulse>();
        }

        void CheckNSet()
        {
            // The previous counter is cleared before a new one replaces it when the page starts
            // again.
            if (tc != null) tc.Clear();
            tc = new TimeCounter();
            float delay = 1;
            foreach (var _item in this.data)
            {
                // Set all as Inactive 
                var item = _item;
                item.obj.sprite = item.inactive;
                item.obj.gameObject.GetComponent<BoxCollider2D>().enabled = false;

                // Each lambda captures the per-iteration local item, so it acts on its own entry.
                tc.AddAction(delay, () =>
                {
                    item.obj.sprite = item.active;
                    item.obj.gameObject.GetComponent<BoxCollider2D>().enabled = true;
                });

                delay += 1;

            }
        }
    }
}
