/*
 * Restarts an Element whenever the SnapToSpot reports a failed snap. Both references fall back to
 * components on this object in Awake.
 */
using GameBasics;
using UnityEngine;

public class PlayElementOnFailedToSnap : ClickableItem
{
    public Element element;
    public SnapToSpot snapToSpot;
    public GameType gameType;

    void Awake()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;

        if (!snapToSpot)
            snapToSpot = GetComponent<SnapToSpot>();
    }

    void OnEnable()
    {
        snapToSpot.failedToSnapEvent += OnFailedToSnap;
    }

    void OnDisable()
    {
        snapToSpot.failedToSnapEvent -= OnFailedToSnap;
    }

    public void OnFailedToSnap()
    {

        // Stopping first makes each failure a fresh play rather than being ignored mid-play.
        element.Stop();
        if (!element.isPlaying)
        {
            element.Play();
        }

    }
}
