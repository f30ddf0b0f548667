/*
 * When destroyed, asks the ObjectCreator set as creator to drop this object from its list; it does
 * nothing if no creator is set.
 */
using UnityEngine;

namespace GameBasics
{
    public class NotifyCreatorOnDestroy : MonoBehaviour
    {
        public ObjectCreator creator;
        
        void OnDestroy()
        {
            if (this.creator != null)
            {
                Debug.Log("notifiying creator");
                creator.Remove(gameObject);

            }
        }
    }
}
