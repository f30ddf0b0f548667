/*
 * Fires an EventDelegate when pressed. It keeps an availableToPress flag that a press can clear,
 * and that enabling or a "ResetGame" string event sets back to true; ReactToButton itself does not
 * check the flag.
 */
using UnityEngine;

namespace GameBasics
{
    public class ButtonReactor : MonoBehaviour
    {
        public EventDelegate reactedEvent;
        public bool availableToPress = true;
        public bool setUnavailableAfterPress = true;
        public bool setAvailableOnResetGame = true;
        public bool setAvailableOnEnable = true;

        public void ReactToButton()
        {
            // The event is raised before the flag is cleared, so handlers still see
            // availableToPress as it was before this press.
            reactedEvent.Raise();

            if (setUnavailableAfterPress)
                availableToPress = false;
        }

        void OnEnable()
        {
            if (setAvailableOnEnable)
                availableToPress = true;
            if (setAvailableOnResetGame)
                StringEvents.instance.AddListener("ResetGame", OnResetGame);
        }

        void OnDisable()
        {
            if (setAvailableOnResetGame)
                StringEvents.instance.RemoveListener("ResetGame", OnResetGame);
        }

        void OnResetGame(object args)
        {
            availableToPress = true;
        }
    }
}
