/*
 * Watches one Element and switches the GameObjects of four Element lists on or off when it starts
 * and stops playing.
 */
using System;
using Invert.uFrame.Editor;
using UniRx;
using UnityEngine;
using System.Collections.Generic;

public class EnableDisableOnPlayStop : MonoBehaviour
{
    public Element elementToWatch;
    public List<Element> enableOnPlay = new List<Element>();
    public List<Element> disableOnPlay = new List<Element>();

    public List<Element> enableOnStop = new List<Element>();


    public List<Element> disableOnStop = new List<Element>();

    void Start()
    {
        if (elementToWatch == null)
        {
            // Falls back to an Element on this same object when none is assigned.
            elementToWatch = gameObject.GetComponent<Element>();
        }

        elementToWatch.OnStartedPlaying.Subscribe(_ =>
            {
                // Enabling runs before disabling, so an Element listed in both play lists ends up
                // inactive.
                ModLst(enableOnPlay, true);
                ModLst(disableOnPlay, false);
            });

        elementToWatch.OnStoppedPlaying.Subscribe(_ =>
            {
                ModLst(enableOnStop, true);
                ModLst(disableOnStop, false);
            });


    }

    void ModLst(List<Element> lst, bool set)
    {
        if (lst == null) return;
        // Activates or deactivates the whole GameObject holding each Element, not just the
        // component. A null list is skipped.
        lst.ForEach(ele => ele.gameObject.SetActive(set));
    }

}
