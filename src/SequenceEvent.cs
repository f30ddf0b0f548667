/*
 * Serializable entry naming an Element and the frame, plus optional extra frames, on which it
 * should be played.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SequenceEvent
{
    public Element elementToPlay;
    public int frameToPlayOn;
    public List<int> otherFramesToPlayOn = new List<int>(1);

    public SequenceEvent(Element elementToPlay, int frameToPlayOn)
    {
        this.elementToPlay = elementToPlay;
        otherFramesToPlayOn = new List<int>(1);
        this.frameToPlayOn = frameToPlayOn;
    }

    /// <summary>
    /// The parameterless form relies on the field initializer for an empty otherFramesToPlayOn
    /// list.
    /// </summary>
    public SequenceEvent()
    {
    }

}
