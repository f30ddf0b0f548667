/*
 * Plays an Element looked up by name through RegisterElement when this component is enabled, and
 * stops it on disable. An empty name does nothing.
 */
using Invert.uFrame.Editor;
using UnityEngine;

public class PlayElementWhenAlive : MonoBehaviour
{
    public string elementToPlay = string.Empty;

    void OnEnable()
    {
        if (elementToPlay == string.Empty) return;
        GetElem().Play();
    }

    void OnDisable()
    {
        if (elementToPlay == string.Empty) return;
        GetElem().Stop();
    }

    Element GetElem()
    {
        return RegisterElement.Get(elementToPlay);
    }
}
