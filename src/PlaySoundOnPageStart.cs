/*
 * Plays a page's sound when a PageStartEvent arrives, choosing the English or Russian clip, volume
 * and mixer for narration, and keeps the shared narration state in step with it. Opening the menu
 * pauses narration and records its position. Closing the menu resumes from there and opens a
 * four-frame window in which an upload fade-out becomes an immediate stop. Volume is
 * SoundEffectBase's per-type menu volume times a per-language base volume. Because it runs in edit
 * mode, three inspector flags act as buttons to preview, stop and toggle the saved language.
 */
using UnityEngine;
using UnityEngine.Audio;
using boots;
using uFrame.MVVM.Bindings;
using UniRx;

[ExecuteInEditMode]
public class PlaySoundOnPageStart : SoundEffectBase
{
    /// <summary>
    /// Own play flag, separate from AudioSource.isPlaying; Update compares the two to find when the
    /// clip ended.
    /// </summary>
    bool isPlaying;

    public AudioClip RussianClip;
    public AudioMixerGroup russianMixer;

    public AudioClip EnglishClip;
    public AudioMixerGroup englishMixer;

    /// <summary>
    /// Clip position when the menu opened, restored by ResumeOneFrame.
    /// </summary>
    float pauseTime;
    bool menuInterrupted;



    public float RussianVolume =1;
    public float EnglishVolume =1;


    Lang language;

    /// <summary>
    /// Frames left in the window after the menu closes; transFromMenu stays true until this reaches
    /// 0.
    /// </summary>
    int framesToWait;

    bool transFromMenu;
    bool fadeHalt;
    public bool previewSoundEffect;
    public bool stopSoundEffect;
    public bool changeLanguage;

    LTDescr anim;

    #region Awake
    void Awake()
    {
        if (!audioSource)
            audioSource = GetComponent<AudioSource>();

        // English volume is the starting base; Start and RefreshLanguage replace it once the
        // language is known.
        originalVolume = EnglishVolume;
        audioSource.volume = originalVolume;

        // Fully 2D, so the listener's position doesn't affect loudness.
        audioSource.spatialBlend = 0;


        // Edit mode skips event subscriptions; editor previews read the language from PlayerPrefs
        // instead.
        if (Application.isPlaying)
        {
            LanguageEvents.instance.usingLang.Subscribe(ln =>
            {
                language = ln;
                RefreshLanguage();
            }).DisposeWith(gameObject);
        }

        gameObject.EnsureComponentB<DetectAudioLenght>();
    }
    #endregion
    #region Start
    // Use this for initialization
    protected override void Start()
    {
        if (Application.isPlaying)
        {
            // base.Start sets originalVolume from the AudioSource volume and subscribes to the
            // volume stream, so the language override has to come after it.
            base.Start();

            if (language == Lang.English)
                originalVolume = EnglishVolume;

            if (language == Lang.Russian)
                originalVolume = RussianVolume;


            PageEvents.instance.uploadingShow.Subscribe(_ =>
            {
                FadeOut();
            }).DisposeWith(gameObject);
            MenuEvents.instance.menuOpenState.Subscribe(val => { MenuChanged(val); }).DisposeWith(gameObject);


            if (soundType == SoundType.Narration)
            {
                NarrationEvents.instance.narrationState.Subscribe(l =>
                {
                    if (l == NarrationState.Stopped)
                        OnStopButtonPressed();
                    else if (l == NarrationState.Playing)
                        OnPlayButtonPressed();
                }).DisposeWith(gameObject);
            }
        }
    }
    #endregion

    void FadeOut()
    {
        if (audioSource == null)
            return;

        // Right after the menu closes, the sound is cut instead of faded, and CancelInvoke drops a
        // pending ResumeOneFrame so it can't restart the sound.
        if (transFromMenu)
        {
            audioSource.Stop();
            CancelInvoke();
            return;
        }

        var currentVol = audioSource.volume;

        // Volume tweens from its current level to 0 over 0.9 seconds; the tween is kept in anim.
        anim= LeanTween.value(gameObject, currentVol, 0, .9f).setOnUpdate((float volu) =>
        {
             Fade(volu);
        });

       

    }
    void FadeIn(float finalVol)
    {

     anim=   LeanTween.value(gameObject, 0, finalVol, 1).setOnUpdate((float volu) =>
        {
             Fade(volu);
        });



    }

    void Fade(float vol)
    {
        if (audioSource == null)
            return;

        audioSource.volume = vol;
    }

    void OnStopButtonPressed()
    {
        // In edit mode the stop always runs; in play mode it runs only when this object thinks it
        // is playing.
        if (isPlaying || !Application.isPlaying)
        {
            audioSource.Stop();
            pauseTime = 0;
            isPlaying = false;
        }
    }
    void OnPlayButtonPressed()
    {
        if (!isPlaying || !Application.isPlaying)
        {
            // Editor previews start from the top of the clip.
            if (!Application.isPlaying)
                audioSource.time = 0;

            pauseTime = 0;
            audioSource.Play();
            isPlaying = true;
        }
    }
    private void EditorRefreshLanguage()
    {
        // 0 means English and 1 means Russian; any other stored value leaves the language
        // unchanged.
        var lang = PlayerPrefs.GetInt("language", 0);

        if (lang == 0)
            language = Lang.English;

        if (lang == 1)
            language = Lang.Russian;

        RefreshLanguage();
    }

    // Update is called once per frame
    void Update()
    {
      

        if (previewSoundEffect==true)
        {
            // Each flag is cleared as soon as it is seen, so it acts like a one-shot button.
            previewSoundEffect = false;

            EditorRefreshLanguage();

            OnPlayButtonPressed();
        }
        if (stopSoundEffect == true)
        {
            stopSoundEffect = false;

            OnStopButtonPressed();
        }

        if (changeLanguage == true)
        {
            changeLanguage = false;
            var lang = PlayerPrefs.GetInt("language", 0);

            // Toggles between 0 and 1; other stored values are written back unchanged.
            if (lang == 0)
                lang = 1;
            else if (lang == 1)
                lang = 0;

            PlayerPrefs.SetInt("language", lang);
        }

        if (isPlaying)
        if (isPlaying)
        {
            // The clip reached its end on its own. If the Stopped notice reaches this object's own
            // subscription, OnStopButtonPressed finds isPlaying false and does nothing.
            if (!audioSource.isPlaying)
            {
                isPlaying = false;

                if (Application.isPlaying)
                if (soundType == SoundType.Narration)
                    NarrationEvents.instance.narrationState.OnNext(NarrationState.Stopped);
            }
        }
        // Counts down the window set by MenuChanged: four Updates after the menu closes,
        // transFromMenu clears.
        if (framesToWait > 0)
        {
            framesToWait--;
            if (framesToWait == 0)
                transFromMenu = false;
        }
    }
    #region OnEnable

    protected override void OnEnable()
    {
        if (Application.isPlaying)
        {
            base.OnEnable();
            // Added here and removed in OnDisable, in play mode only.
            Events.instance.AddListener<PageStartEvent>(OnPageStart);

        }
    }
    #endregion
    #region OnDisable
    protected override void OnDisable()
    {
        if (Application.isPlaying)
        {
            base.OnDisable();
            Events.instance.RemoveListener<PageStartEvent>(OnPageStart);
        }
    }
    #endregion
    #region OnPageStart
    void OnPageStart(PageStartEvent e)
    {
        if (audioSource == null)
            audioSource = gameObject.GetComponent<AudioSource>();

        if (soundType == SoundType.Narration)
        {
            // Only narration switches clip by language; other types keep whatever clip is set.
            if (language == Lang.Russian)
            {
                audioSource.clip = RussianClip;
            }
            else if (language == Lang.English)
            {
                audioSource.clip = EnglishClip;
            }
        }

        audioSource.Play();
        // Set before Playing is published, so the narration-state handler's OnPlayButtonPressed
        // sees it playing and doesn't restart the clip.
        isPlaying = true;

        if (soundType == SoundType.Narration)
        {
            NarrationEvents.instance.narrationState.OnNext(NarrationState.Playing);
            // Publishes the full clip length in seconds.
            LanguageEvents.instance.narrationLength.OnNext(gameObject.GetComponent<AudioSource>().clip.length);
        }
    }
    #endregion

    bool prevMenuState;
    private void MenuChanged(bool menuOpen)
    {
        // An open-to-closed transition starts the four-frame window used by FadeOut.
        if (!menuOpen && prevMenuState)
        {
            framesToWait = 4;
            transFromMenu = true;
        }

        prevMenuState = menuOpen;

        if (prevMenuState)
        {

            if (soundType == SoundType.Narration)
            {
                // The position is saved even when nothing is playing; only a playing clip is
                // stopped and marked as interrupted.
                pauseTime = audioSource.time;
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                    menuInterrupted = true;
                    isPlaying = false;
                    NarrationEvents.instance.narrationState.OnNext(NarrationState.Paused);
                }
            }
          
        }

        // Resuming is deferred through Invoke and is skipped if the menu is open by then.
        Invoke("ResumeOneFrame", 0);
    }

    void ResumeOneFrame()
    {
        if (prevMenuState)
            return;

        if (menuInterrupted)
        {
            // Play starts from the beginning, so the time is set after it to continue from the
            // saved position. The published length is what remains: a 60 s clip paused at 20 s
            // gives 40.
            audioSource.Play();
            audioSource.time = pauseTime;
            menuInterrupted = false;
            isPlaying = true;

            if (soundType == SoundType.Narration)
            {
                LanguageEvents.instance.narrationLength.OnNext(gameObject.GetComponent<AudioSource>().clip.length - pauseTime);
                NarrationEvents.instance.narrationState.OnNext(NarrationState.Playing);
            }
        }
    }

    private void RefreshLanguage()
    {
        if (soundType == SoundType.Narration)
        {
            if (language == Lang.Russian)
            {
                audioSource.clip = RussianClip;
                originalVolume = RussianVolume;
                audioSource.outputAudioMixerGroup = russianMixer;
            }
            else if (language == Lang.English)
            {
                audioSource.clip = EnglishClip;
                originalVolume = EnglishVolume;
                audioSource.outputAudioMixerGroup = englishMixer;
            }

            // Applies the last menu volume received: a base of 0.8 with a menu volume of 0.5 gives
            // 0.4.
            audioSource.volume = originalVolume * menuVolume;
        }
    }

}
