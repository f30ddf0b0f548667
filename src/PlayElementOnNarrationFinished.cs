/*
 * Plays an Element whenever the narration state becomes Finished or Stopped, so both a natural end
 * and an interruption trigger it.
 */
using UniRx;
using UnityEngine;
using uFrame.MVVM.Bindings;

public class PlayElementOnNarrationFinished : MonoBehaviour
{
    public Element elementToPlay;

    void Awake()
    {
        if (elementToPlay == null)
        {
            elementToPlay = GetComponent<Element>();
        }
    }

    // Use this for initialization
    void Start () {
        // DisposeWith ties the subscription's lifetime to this GameObject.
        NarrationEvents.instance.narrationState.Subscribe((val) => NarrationStateChanged(val)).DisposeWith(gameObject);
    }

    void NarrationStateChanged(NarrationState val)
    {
        if (val == NarrationState.Finished || val == NarrationState.Stopped)
        {
            OnNarrationFinished();
        }
    }

    void OnNarrationFinished()
    {
        elementToPlay.Play();
    }
}
