/*
 * Hands out currently inactive objects from a fixed list: the first one found, the next one in
 * circular order from an index the caller holds, or a random one. Being inactive is the only mark
 * of being free, so callers activate what they take and deactivate it to give it back. While the
 * pool is enabled, a "ResetGame" string event deactivates all of the objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameBasics;


namespace GameBasics
{
    public class GameObjectPool : MonoBehaviour
    {
		public bool disableAllOnAwake;
        public List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// When set, GetNextDisabled and GetRandomDisabled return specificToGrab whether or not it
        /// is active; GetFirstDisabled ignores this flag.
        /// </summary>
        public bool grabSpecificForTesting;
        public GameObject specificToGrab;
        public bool setLocalPositionsToZeroOnAwake = true;
        public bool disableAllOnResetGame = true;

        void Awake()
        {
            if (disableAllOnAwake)
                this.DisableAll();

            if (this.setLocalPositionsToZeroOnAwake)
                this.SetLocalPositionsToZero();
		}

        void OnEnable()
        {
            // The listener is added on enable and removed on disable, so a disabled pool does not
            // react to resets.
            if (this.disableAllOnResetGame)
                StringEvents.instance.AddListener("ResetGame", this.OnGameReset);
        }

        void OnDisable()
        {
            if (this.disableAllOnResetGame)
                StringEvents.instance.RemoveListener("ResetGame", this.OnGameReset);
        }

        private void OnGameReset(object args)
        {
            this.DisableAll();
        }

        void SetLocalPositionsToZero()
        {
            foreach (var item in this.objects)
            {
                item.transform.localPosition = Vector3.zero;
            }
        }

        public void DisableAll()
        {
            foreach (var item in this.objects)
            {
                item.SetActive(false);
            }
        }

        public GameObject GetFirstDisabled()
        {
            foreach (var item in this.objects)
            {
                if (!item.activeSelf)
                {
                    return item;
                }
            }
            return null;
        }

        public GameObject GetNextDisabled(ref int index)
        {
            if (this.grabSpecificForTesting)
                return this.specificToGrab;

            int origin_index = index;
            // An index outside the list, including any index on an empty list, returns null
            // without searching.
            if(index < objects.Count && index >= 0)// safety check
            {
                GameObject item;
                while (true)
                {
                    item = objects.CircularNext(ref index);
                    if (!item.activeSelf)
                    {
                        return item;
                    }
                    // CircularNext advances index, and the caller keeps it, so repeated calls
                    // carry on around the list; the search ends once index returns to its start
                    // value with nothing inactive found.
                    if(index == origin_index)//bail out if we looped around the whole thing
                        break;
                    
                }
            }
            return null;
        }

        public GameObject GetRandomDisabled()
        {
            if (this.grabSpecificForTesting)
                return this.specificToGrab;

            var disabledItems = new List<GameObject>();
            foreach (var item in this.objects)
            {
                if (!item.activeSelf)
                {
                    disabledItems.Add(item);
                }
            }

            if(disabledItems.Count > 0)
            {
                // The integer Random.Range excludes its upper bound, so with three inactive
                // objects the index is 0, 1 or 2.
                var randomIndex = Random.Range(0, disabledItems.Count);
                return disabledItems[randomIndex];
            }
            return null;
        }
    }
}
