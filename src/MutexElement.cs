/*
 * Element that coordinates a list of other Elements by priority. Awake passes itself to each
 * listed element through SetMutex. RequestPlay decides whether a requesting element may start: it
 * stops a lower-priority entry that is playing, and whenEqual settles ties. Play steps through the
 * list with CircularNext and plays one entry according to whenEqual.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ElementEntry
{
    public Element  element;
    public int      priority;
}


public class MutexElement : Element
{
    /// <summary>
    /// Sets the outcome of equal priorities in RequestPlay and how Play treats entries that are
    /// already playing.
    /// </summary>
    public enum MutexType
    {
        newStopsOld = 0,
        OldStopsNew,
        playBoth,
    }

    public List<ElementEntry>   mutexList;
    public MutexType            whenEqual;

    /// <summary>
    /// Cursor passed by reference to CircularNext on every Play.
    /// </summary>
    private int                 mutIdx = 0;

    private void Awake()
    {
        foreach (var val in mutexList)
        {
            if (val.element != null)
            {
                val.element.SetMutex(this);
            }
        }
    }


    public bool RequestPlay(Element element)
    {
        // An element that is not in the list keeps priority 0. If several entries are playing, the
        // last one in the list is the one compared and possibly stopped.
        ElementEntry playing = null;
        int prio = 0;

        foreach (var val in mutexList)
        {
            if (val.element != null)
            {
                if (val.element == element)
                    prio = val.priority;
                //check if its playing
                if (val.element.isPlaying)
                {
                    playing = val;
                }
            }
        }

        if (playing != null)
        {
            // Only that one playing entry is stopped. For example, a requester with priority 2
            // against a playing entry with priority 1 stops that entry and returns true.
            if (prio > playing.priority)
            {
                //interrupt
                playing.element.Stop();
                return true;
            }
            else if (prio < playing.priority)
            {
                return false;
            }
            else
            {
                // if the priorities are equal then methods of either interrupt the playing enum, OR transition the states
                if (whenEqual == MutexType.newStopsOld)
                {
                    playing.element.Stop();
                    return true;
                }
                else if (whenEqual == MutexType.OldStopsNew)
                {
                    return false;
                }
                else if (whenEqual == MutexType.playBoth)
                {
                    return true;
                }
            }
        }

        // When nothing is playing, the request always succeeds.
        return true;
    }

    public override void Play()
    {
        PlayNext(ref mutIdx);
    }

    public void PlayNext(ref int mutIdx)
    {
        if (whenEqual == MutexType.newStopsOld)
        {
            NewStops(ref mutIdx);
        }
        else if (whenEqual == MutexType.OldStopsNew)
        {
            OldStops(ref mutIdx);
        }
        else if (whenEqual == MutexType.playBoth)
        {
            mutexList.CircularNext(ref mutIdx).element.Play();
        }
    }

    void NewStops(ref int mutIdx)
    {
        StopAll();
        mutexList.CircularNext(ref mutIdx).element.Play();
    }

    void OldStops(ref int mutIdx)
    {
        // While anything is playing, nothing starts and CircularNext is not called, so the cursor
        // stays where it is.
        if (!AnyPlaying())
            mutexList.CircularNext(ref mutIdx).element.Play();
    }

    public void StopAll()
    {
        mutexList.ForEach(e => { if (e.element != null) { e.element.Stop(); } });
    }

    private bool AnyPlaying()
    {
        bool res = false;
        mutexList.ForEach(e => { if (e.element != null) { if (e.element.isPlaying) { res = true; } } });
        return res;
    }
}
