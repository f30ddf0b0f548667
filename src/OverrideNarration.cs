/*
 * Replaces a narration AudioSource's clip with a per-language one when played.
 */
using System;
using boots;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public class OverrideNarration : Element
{
    private Lang lang;
    public AudioClip English;
    public AudioClip Russian;

    public AudioSource narrationToOverride;

    // Use this for initialization
    void Start()
    {
        LanguageEvents.instance.usingLang.Subscribe(l =>
        {
            lang = l;
        }).DisposeWith(gameObject);

    }

    public override void Play()
    {
        // Stopped is published before the clip changes and Playing after it, so narration
        // listeners such as PlaySoundOnPageStart stop the old clip and then start the new one.
        NarrationEvents.instance.narrationState.OnNext(NarrationState.Stopped);

        if (lang == Lang.English)
            narrationToOverride.clip = English;

        if (lang == Lang.Russian)
            narrationToOverride.clip = Russian;

        NarrationEvents.instance.narrationState.OnNext(NarrationState.Playing);
    }
}
