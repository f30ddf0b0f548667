/*
 * Plays the items of one list in rotation: each Play takes the first Element or Sequence, plays it
 * and appends it to the end, so the order repeats until a shuffle. Awake keeps copies of both
 * lists for Reset, and useSequencesInstead picks the list that Play and remaining use.
 */
using GameBasics;
using UnityEngine;
using System.Collections.Generic;

public class ItteratorElement : Element
{
    public bool useSequencesInstead = false;
    public List<Element> elementList = new List<Element>();
    public List<Sequence> sequenceList = new List<Sequence>();

    private List<Element> elementListBak;
    private List<Sequence> sequenceListBak;

    public bool shuffleEveryLoop;
    public bool shuffleEveryEnable;
    public bool chainPlay;
    private int loopCount;

    /// <summary>
    /// Played items go back into the list, so this equals the list size between plays.
    /// </summary>
    public int remaining
    {
        get
        {
            if (useSequencesInstead)
            {
                return sequenceList.Count;
            }
            else
            {
                return elementList.Count;
            }
        }
    }

    void Awake()
    {
        // Snapshots the inspector order before any OnEnable shuffle or play, so Reset can restore
        // it.
        elementListBak = new List<Element>(elementList);
        sequenceListBak = new List<Sequence>(sequenceList);
    }

    void OnEnable()
    {
        if (shuffleEveryEnable)
        {
            // Only the element list is shuffled here, never the sequence list.
            elementList.Shuffle();
        }
    }

    public void Reset()
    {
        //reset the number that are remaining in the list
        if (elementListBak != null)
        {
            elementList = new List<Element>(elementListBak);
        }
        if (sequenceListBak != null)
        {
            sequenceList = new List<Sequence>(sequenceListBak);
        }
    }

    public override void Play()
    {

        if (useSequencesInstead)
        {
            // An empty list makes Play do nothing and leaves loopCount unchanged.
            if (sequenceList.Count == 0)
            {
                return;
            }

            var seq = sequenceList[0];
            //take first element
            sequenceList.RemoveAt(0);

            seq.Play();
            sequenceList.Add(seq);

            // Shuffles after each full pass, when the plays so far including this one fill the list;
            // loopCount zero is skipped so the first Play never shuffles.
            if (loopCount != 0 && (loopCount + 1) % sequenceList.Count == 0 && shuffleEveryLoop)
            {
                sequenceList.Shuffle();
            }
        }
        else
        {

            if (elementList.Count == 0)
            {
                return;
            }

            var ele = elementList[0];
            //take first element
            elementList.RemoveAt(0);

            ele.Play();


            elementList.Add(ele);
            // For example, with three elements loopCount is 2 on the third play and 3 % 3 == 0, so
            // the list shuffles after the first full pass.
            if (loopCount != 0 && (loopCount + 1) % elementList.Count == 0 && shuffleEveryLoop)
            {
                elementList.Shuffle();
            }
        }

        // One counter serves both lists, so switching useSequencesInstead carries the count over.
        loopCount++;
    }

    public override void Stop()
    {
        // Stop reaches both lists, whatever useSequencesInstead says.
        foreach (var ele in elementList)
        {
            ele.Stop();
        }

        foreach (var seq in sequenceList)
        {
            seq.StopAll();
        }
    }
   

}
