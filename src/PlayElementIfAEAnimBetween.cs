/*
 * Play forwards to playElem only while aeAinim's current frame lies between start and end, both
 * inclusive. For example, 10 to 20 fires on frame 20.
 */
using UnityEngine;

public class PlayElementIfAEAnimBetween : Element
{
    public AfterEffectAnimation aeAinim;
    public int start;
    public int end;
    public Element playElem;

    public override void Play()
    {
        var frame = aeAinim.currentFrame;
        print(frame);
        if (frame >= start && frame <= end)
        {
            playElem.Play();
        }
    }
}
