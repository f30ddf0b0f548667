/*
 * Stops a Sequence whenever a ButtonReactor fires, subscribing while enabled and unsubscribing
 * when disabled. Unset references fall back to components on the same object.
 */
using UnityEngine;

namespace GameBasics
{
    public class StopSequenceOnButtonReactor : MonoBehaviour
    {

        #region Inspector Variables
        public Sequence sequenceToStop;
        public ButtonReactor buttonReactor; 
        #endregion

        #region Unity Methods

        // Use this for initialization
        void Awake()
        {
            // Awake runs before OnEnable, so these fallbacks are set before the subscription uses
            // buttonReactor.
            if (!sequenceToStop)
                sequenceToStop = GetComponent<Sequence>();
            if (!buttonReactor)
                buttonReactor = GetComponent<ButtonReactor>();
        }

        void OnEnable()
        {
            buttonReactor.reactedEvent += OnButtonReactor;
        }

        void OnDisable()
        {
            buttonReactor.reactedEvent -= OnButtonReactor;
        }

        #endregion

        void OnButtonReactor()
        {
            sequenceToStop.Stop();
        }
    }
}
