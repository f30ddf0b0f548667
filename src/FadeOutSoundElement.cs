/*
 * Play hands off to soundElementToFadeOut.FadeOut and keeps no state of its own.
 */
using UnityEngine;

public class FadeOutSoundElement : Element
{
    public SoundElement soundElementToFadeOut;

    public override void Play()
    {
        soundElementToFadeOut.FadeOut();
    }
}
