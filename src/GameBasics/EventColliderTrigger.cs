/*
 * Forwards every 2D trigger entry on this object to collidedEvent with the other collider; nothing
 * happens if no handler is attached.
 */
using UnityEngine;

namespace GameBasics
{
    public class EventColliderTrigger : MonoBehaviour
    {
        #region Invoke event

        public TriggerEventDelegate collidedEvent;

        public void InvokeCollidedEvent( Collider2D other )
        {
            if( collidedEvent != null )
            {
                collidedEvent( other );
            }
        }
        #endregion

        void OnTriggerEnter2D( Collider2D other )
        {
            InvokeCollidedEvent( other );
        }
    }

}
