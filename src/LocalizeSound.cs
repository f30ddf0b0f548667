/*
 * Swaps a SoundElement's clip between English and Russian as the language stream changes, and
 * stops the sound when the menu is shown.
 */
using System;
using boots;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

public class LocalizeSound : MonoBehaviour
{
    public SoundElement soundElement;
    public AudioClip RussianSound;
    public AudioClip EnglishSound;

    Lang language;

    void Awake()
    {
        if (soundElement == null)
            soundElement = GetComponent<SoundElement>();

        // Any showMenu value stops the sound; the subscription is tied to this GameObject with
        // DisposeWith.
        MenuEvents.instance.showMenu.Subscribe(l =>
        {
            OnMenuEntered();
        }).DisposeWith(gameObject);
    }

    private void RefreshLanguage()
    {
        if (soundElement)
        {
            soundElement.Stop();

            // The sound is stopped before the clip swap; a language other than these two leaves
            // the clip as it was.
            if (language == Lang.English)
                soundElement.audioSource.clip = EnglishSound;

            if (language == Lang.Russian)
                soundElement.audioSource.clip = RussianSound;
        }
     
    }
    // Use this for initialization
    void Start()
    {
        // Without a SoundElement, no language subscription is made.
        if (soundElement)
        {
            LanguageEvents.instance.usingLang.Subscribe(ln =>
            {
                language = ln;
                RefreshLanguage();

            }).DisposeWith(gameObject);
        }
    }

    void OnMenuEntered()
    {
        soundElement.Stop();
    }
    void OnEnable()
    {
       
    }
    void OnDisable()
    {

    }
}
