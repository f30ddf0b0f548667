/*
 * Handles a mouse press on this object's collider. It asks the assigned ButtonReactor to react
 * when that reactor is active and available, and raises the missed event otherwise.
 * buttonPressedEvent is raised after every press, in all branches.
 */
using UnityEngine;

namespace GameBasics
{
    public class Button : MonoBehaviour
    {

        void OnMouseDown()
        {

            if (reactor != null)
            {
                if (reactor.gameObject.activeSelf && reactor.availableToPress)
                {
                    reactor.ReactToButton();

                }
                else
                {
                    buttonMissedEvent.Raise();
                }

            }
            else
            {
                // no reactor has been set to respond
                if (buttonPressedEvent == null)
                {
                    // Without a reactor, a miss is only reported when no pressed handler is set.
                    buttonMissedEvent.Raise();
                }

            }

            buttonPressedEvent.Raise();
        }


        public ButtonReactor reactor;
        public EventDelegate buttonPressedEvent;
        public EventDelegate buttonMissedEvent;
    }

}
