/*
 * Raises a configurable string event, "OnButtonReact" by default, whenever the ButtonReactor on
 * the same object fires; it listens only while enabled.
 */
using UnityEngine;

namespace GameBasics
{
    public class RaiseStringOnButtonReact : MonoBehaviour
    {
        #region Inspector Variables
        ButtonReactor buttonReactor;

        public string stringToRaise = "OnButtonReact";
        #endregion

        // Use this for initialization
        void Awake()
        {
            // Fetched in Awake, which runs before OnEnable subscribes to it.
            buttonReactor = GetComponent<ButtonReactor>();
        }

        void OnEnable()
        {
            buttonReactor.reactedEvent += OnReacted;
        }

        void OnDisable()
        {
            buttonReactor.reactedEvent -= OnReacted;
        }

        void OnReacted()
        {
            StringEvents.instance.Raise(stringToRaise);
        }
    }
}
