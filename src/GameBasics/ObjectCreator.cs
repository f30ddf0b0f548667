/*
 * Clones an inactive template at a given position, up to limit live copies. Each clone is tagged
 * with NotifyCreatorOnDestroy, so destroying it removes it from objectsCreated and frees a slot.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameBasics
{
    public class ObjectCreator : MonoBehaviour
    {
        public GameObject disabledObjectSample;
        public int limit = 10;
        public List<GameObject> objectsCreated = new List<GameObject>();

        // Use this for initialization
        void Awake()
        {
            this.disabledObjectSample.SetActive(false);
        }

        public GameObject Create(Vector3 position)
        {
            if (this.objectsCreated.Count < this.limit)
            {
                // The template is inactive, so the clone stays inactive until the notifier is
                // attached and SetActive runs.
                var obj = Instantiate(this.disabledObjectSample, position, Quaternion.identity) as GameObject;

                var notifyCreator = obj.AddComponent<NotifyCreatorOnDestroy>();
                notifyCreator.creator = this;

                obj.SetActive(true);
                this.objectsCreated.Add(obj);
                return obj;
            }
            // At the limit, for example ten live copies with a limit of 10, null is returned.
            return null;
        }

        public void Remove(GameObject obj)
        {
            var index = this.objectsCreated.IndexOf(obj);
            if (index != -1)
            {
                this.objectsCreated.RemoveAt(index);

            }
        }
    }
}
