/*
 * Play raises a PiecePlacedEvent tagged with this element's gameType.
 */
using UnityEngine;

public class ScoreElement : Element
{

    public GameType gameType;

    public override void Play()
    {
        PiecePlacedEvent eve = new PiecePlacedEvent();
        eve.gameType = gameType;
        Events.instance.Raise(eve);
    }
}
