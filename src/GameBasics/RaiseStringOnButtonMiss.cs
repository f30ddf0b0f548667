/*
 * Raises a configurable string event each time the Button on the same object reports a miss,
 * listening only while enabled.
 */
using UnityEngine;

namespace GameBasics
{
    public class RaiseStringOnButtonMiss : MonoBehaviour
    {
        #region Inspector Variables
        Button button;

        public string stringToRaise = "OnButtonMissed";
        #endregion

        // Use this for initialization
        void Awake()
        {
            // Fetched in Awake so it exists before OnEnable subscribes.
            button = GetComponent<Button>();
        }

        void OnEnable()
        {
            button.buttonMissedEvent += OnMissed;
        }

        void OnDisable()
        {
            button.buttonMissedEvent -= OnMissed;
        }

        void OnMissed()
        {
            StringEvents.instance.Raise(stringToRaise);
        }
    }
}
