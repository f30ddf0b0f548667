/*
 * Restarts an Element when a piece of the matching gameType is placed, listening for both regular
 * and inert placements while enabled.
 */
using Assets.uFrame.Kernel.UserInterface;
using GameBasics;
using UnityEngine;

public class PlayElementOnPiecePlaced : ClickableItem
{
    public Element element;
    public GameType gameType;
    public bool onlyReactOnInertPieces = false;

    void Start()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;
    }

    void OnEnable()
    {
        Events.instance.AddListener<InertPiecePlacedEvent>(OnInertPiecePlaced);
        Events.instance.AddListener<PiecePlacedEvent>(OnPiecePlaced);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<InertPiecePlacedEvent>( OnInertPiecePlaced);
        Events.instance.RemoveListener<PiecePlacedEvent>( OnPiecePlaced);
    }

    public void OnPiecePlaced(PiecePlacedEvent e)
    {
        // With onlyReactOnInertPieces set, regular placements are ignored and only
        // InertPiecePlacedEvent triggers the Element.
        if (!onlyReactOnInertPieces && e.gameType == gameType)
        {
            // Stopping before playing restarts the Element, so a placement during playback is not
            // lost.
            element.Stop();
            if (!element.isPlaying)
            {
                element.Play();
            }
        }
    }
    
    
    public void OnInertPiecePlaced(InertPiecePlacedEvent e)
    {
        // Inert placements always react when the gameType matches, whatever onlyReactOnInertPieces
        // says.
        if (e.gameType == gameType)
        {
            element.Stop();
            if (!element.isPlaying)
            {
                element.Play();
            }
        }
    }
}
