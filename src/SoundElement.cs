/*
 * Plays an AudioSource as an Element and layers several volume controls on it: per-channel menu
 * volume chosen by soundType, lowering while narration plays, LeanTween fades, muting while the
 * menu is open, and restarting after app focus returns. Start wires UniRx subscriptions to the
 * sound, menu, narration and page streams, each disposed with the GameObject, and does so only in
 * play mode. Play passes a chain of gates before starting the source: the inherited mutex, pitch
 * and clip cycling, soundMutex ownership, and narration and cooldown checks. Update handles the
 * inspector preview flags, counts down frames after the menu closes, and calls Stop once the
 * source ends on its own.
 */
using UnityEngine;
using System;

using uFrame.MVVM.Bindings;
using UniRx;

[RequireComponent(typeof(AudioSource))]
[ExecuteInEditMode]
public class SoundElement : Element
{
    public AudioSource audioSource;
    public SoundType soundType;
    public SoundElementMutex soundMutex;
    private float originalVolume;
    private float originalPitch;
    public SoundPitchArray soundPitchArray;
    int soundPitchArrayCurrentIndex = 0;
    public SoundClipArray soundClipArray;
    int soundClipArrayCurrentIndex = 0;
    private float duckVolume = 0f;
    private bool fadedOut = false;
    public bool playOnlyIfNotPlaying;
    public bool ignoreSpacial;

    // Narration variables
    private bool narrationFinished = false;
    /// <summary>
    /// When set, Play returns without sound until a narration has ended.
    /// </summary>
    public bool playOnlyAfterNarrationFinished;
    public bool lowerVolumeDuringNarration;
    /// <summary>
    /// Fraction of the base volume used while narration plays, if lowering is on.
    /// </summary>
    public float lowerVolumeRatio = 0.4f;

    // Play only after seconds have passed
    public bool playOnlyIfSecondsHavePassed;
    public float secondsToWait = 3f;
    /// <summary>
    /// Time.time of the last real start, used by the cooldown gate.
    /// </summary>
    float startedPlayingAtTime;

    /// <summary>
    /// True for a few frames after the menu closes; FadeOut then silences instantly instead of
    /// tweening.
    /// </summary>
    bool transFromMenu = false;


    int framesToWait = 0;
    bool fadeHalt = false;
    public bool previewSoundEffect;
    public bool stopPreview;

    public bool fadeOnStop;
    public bool fadeIn;

    bool iAmDead = false;
    /// <summary>
    /// Base volume, scaled by lowerVolumeRatio while narration is unfinished and lowering is on;
    /// narration sounds are never lowered. Example: base 0.8 with ratio 0.4 gives 0.32 during
    /// narration. Callers multiply by menuVolume.
    /// </summary>
    float originalVolumeAdjustedByNarration
    {
        get
        {
            return (!narrationFinished
                        &&
                    lowerVolumeDuringNarration
                        &&
                    soundType != SoundType.Narration
                    ? lowerVolumeRatio * originalVolume
                    : originalVolume);
        }
    }

    void Awake()
    {
        // Uses the assigned source, or else the one RequireComponent guarantees on this object.
        if (!audioSource)
        {
            audioSource = GetComponent<AudioSource>();
        }
        // Unless ignoreSpacial is set, spatialBlend is forced to 0 (fully 2D); otherwise the
        // inspector value is kept.
        if (ignoreSpacial)
        {
           
        }
        else
        {
            audioSource.spatialBlend = 0;
        }

    }

    LTDescr anim;

    /// <summary>
    /// 'new' hides an inherited member with the same name; only the narration-volume subscription
    /// is added to it.
    /// </summary>
    private new CompositeDisposable garbage = new CompositeDisposable();

    void Start()
    {
        // ExecuteInEditMode makes Start run in the editor too, so subscriptions and the
        // base-volume capture happen only in play mode.
        if (Application.isPlaying)
        {

            // Captured before the subscriptions, which all fade toward multiples of it.
            originalVolume = audioSource.volume;
            if (soundType == SoundType.Sfx)
            {
                SoundEvents.instance.volSfx
                    .Subscribe(vol =>
                    {
                        // Each value fades from silence up to the adjusted base times the channel
                        // volume, and is stored in menuVolume for later volume calculations.
                        FadeIn(originalVolumeAdjustedByNarration * vol);
                        menuVolume = vol;
                    })
                    .DisposeWith(gameObject);
            }
            else if (soundType == SoundType.Narration)
            {

                SoundEvents.instance.volNarration
                    .Subscribe(vol =>
                    {
                        FadeIn(originalVolumeAdjustedByNarration * vol);
                        menuVolume = vol;
                    })
                    .DisposeWith(gameObject);

            }
            else if (soundType == SoundType.Music && ProjectSettings.Instance.sndOverrideLowerDuringNarForMusic)
            {
                // A project setting can force lowering during narration for music.
                this.lowerVolumeDuringNarration = true;
            }

            // Only music follows the music volume channel.
            if (soundType == SoundType.Music)
            SoundEvents.instance.volMusic
                .Subscribe(vol =>
                {
                    FadeIn(originalVolumeAdjustedByNarration * vol);
                    menuVolume = vol;
                })
                .DisposeWith(gameObject);

            // For every sound type, a near-silent narration channel (below 0.05) turns off the
            // narration and cooldown gates and lowering. Nothing turns them back on if the volume
            // later rises.
            SoundEvents.instance.volNarration
                .Subscribe(vol =>
                {
                    if (vol < 0.05)
                    {
                        this.playOnlyAfterNarrationFinished = false;
                        this.lowerVolumeDuringNarration = false;
                        this.playOnlyIfSecondsHavePassed = false;
                    }
                })
                .DisposeWith(gameObject)
                .AddTo(garbage);
            MenuEvents.instance.menuOpenState
                .Subscribe(val =>
                {
                    MenuChanged(val);
                })
                .DisposeWith(gameObject);
            NarrationEvents.instance.narrationState
                .Subscribe(val =>
                {
                    NarrationStateChanged(val);
                })
                .DisposeWith(gameObject);
            // Fades out and sets iAmDead, which makes the narration and focus handlers return
            // early from then on.
            PageEvents.instance.uploadingShow
                .Subscribe(_ =>
                {
                    FadeOut();
                    iAmDead = true;
                })
                .DisposeWith(gameObject);
        }
    }

    public void FadeOut()
    {
        // Cancels any running tween on this object first, so fades never overlap.
        if (audioSource == null) return;
        LeanTween.cancel(gameObject);
        float startVol = audioSource.volume;

        // Just after leaving the menu, or while muted, volume drops straight to 0. framesToWait is
        // set so high that Update never clears transFromMenu, fadeHalt makes any later Fade mute
        // the source, and CancelInvoke drops a pending ResumeOneFrame.
        if (transFromMenu || audioSource.mute)
        {
            audioSource.volume = 0;
            framesToWait = int.MaxValue;
            fadeHalt = true;
            CancelInvoke();
            return;
        }

        // fadedOut blocks every later FadeIn, including those from volume-channel changes. This
        // path lowers volume only; the source keeps playing and isPlaying is left unchanged.
        fadedOut = true;
        anim = LeanTween.value(gameObject, startVol, 0f, 0.9f).setOnUpdate((float volu) =>
        {
            Fade(volu);
        });

    }

    void FadeIn(float finalVol)
    {
        // The cancel runs even when fadedOut then skips the new tween, so a FadeIn after a FadeOut
        // also stops the fade-out where it is.
        LeanTween.cancel(gameObject);
        if (fadedOut == false) anim=LeanTween.value(gameObject, 0f, finalVol, 1f).setOnUpdate((float volu) =>
            {
                Fade(volu);
            });
    }

    void FadeTo(float volEnd)
    {
        if (audioSource == null) return;
        LeanTween.cancel(gameObject);
        // Starts from the current volume rather than 0, unlike FadeIn.
        float startVol = audioSource.volume;
        anim=LeanTween.value(gameObject, startVol, volEnd, 1f).setOnUpdate((float volu) =>
            {
                Fade(volu);
            });
    }

    void Fade(float vol)
    {
        if (audioSource == null) return;
        // Once halted, every tween step mutes the source instead of setting its volume.
        if (fadeHalt)
        {
            audioSource.mute = true;
            return;
        }

        audioSource.volume = vol;
    }

    void MenuChanged(bool menuOpen)
    {

        // Only an open-to-closed change starts the 4-frame window in which FadeOut acts instantly.
        if (menuOpen == false && prevMenuState == true)
        {
            framesToWait = 4;
            transFromMenu = true;
        }

        prevMenuState = menuOpen;

        // Invoke with a 0 delay defers ResumeOneFrame instead of running it now.
        Invoke("ResumeOneFrame", 0f);
    }


    bool prevMenuState = false;
    void ResumeOneFrame()
    {
        // Reads prevMenuState when it runs, so the latest menu state wins: muted while the menu is
        // open, unmuted once it is closed.
        audioSource.mute = prevMenuState;
    }

    // Update is called once per frame
    void Update()
    {
        // Inspector checkboxes act as one-shot buttons and reset after use; ExecuteInEditMode
        // makes them work outside play mode too.
        if (previewSoundEffect)
        {
            previewSoundEffect = false;
            Play();
        }

        if (stopPreview)
        {
            stopPreview = false;
            Stop();
        }
        // Looked up every frame. The loop flag follows mouseHeldDownLoop only when the click
        // component asks for looping while held.
        PlayElementOnClick plelemclick = GetComponent<PlayElementOnClick>();
        if (plelemclick != null)
        {
            if (plelemclick.loopWhenMouseHeldDown)
            {
                audioSource.loop = mouseHeldDownLoop;
            }
        }


        if (framesToWait > 0)
        {
            // The countdown clears transFromMenu when it hits 0; the int.MaxValue set by FadeOut
            // does not reach 0 in practice.
            framesToWait--;
            if (framesToWait == 0)
            {
                transFromMenu = false;
            }
        }

        if (isPlaying == true)
        {
            // Catches a non-looping clip finishing by itself. With fadeOnStop, Stop only fades, so
            // isPlaying stays true.
            if (audioSource.isPlaying == false)
            {
                Stop();
            }
        }
    }

    public void ProperFadeIn()
    {
        // Uses the stored menuVolume, so the target matches what the channel subscriptions last
        // set.
        float finalVolume = originalVolumeAdjustedByNarration * menuVolume;
        FadeIn(finalVolume);
    }

    public float lowerVolumeModifyer;
    public override void Play()
    {

        // With playOnlyIfNotPlaying, the inherited isPlaying flag decides, not the AudioSource.
        if (playOnlyIfNotPlaying && isPlaying)
        {
            return;
        }



        if (mutex != null)
        {
            if (mutex.RequestPlay(this) == false)
            {
                return;
            }
        }

        // Cycles pitches on each Play and wraps past the end. Example: three notes give pitches 0,
        // 1, 2, 0, 1 on successive plays.
        if (soundPitchArray != null)
        {
            if (soundPitchArrayCurrentIndex > soundPitchArray.Notes.Length - 1)
            {
                soundPitchArrayCurrentIndex = 0;
            }

            audioSource.pitch = soundPitchArray.Notes[soundPitchArrayCurrentIndex];

            soundPitchArrayCurrentIndex++;
        }

        if (soundClipArray != null)
        {
            // Clips cycle the same way; each can carry its own base volume.
            if (soundClipArrayCurrentIndex > soundClipArray.clipOverrides.Length - 1)
            {
                soundClipArrayCurrentIndex = 0;
            }

            audioSource.clip = soundClipArray.clipOverrides[soundClipArrayCurrentIndex].clip;

            // A newBaseVolume of 0 counts as unset and falls back to 1.
            if (soundClipArray.clipOverrides[soundClipArrayCurrentIndex].newBaseVolume != 0f)
            {
                SetVolume(soundClipArray.clipOverrides[soundClipArrayCurrentIndex].newBaseVolume);
            }
            else
            {
                SetVolume(1f);
            }

            soundClipArrayCurrentIndex++;
        }




        // Stops the current owner, which may be this element, then takes ownership. This runs
        // before the narration and cooldown gates, so the previous owner stops even if this play
        // is then refused.
        if (soundMutex)
        {
            if (soundMutex.elementWithLock)
            {
                soundMutex.elementWithLock.Stop();
            }
            soundMutex.makeOwner(this);
        }

        if (playOnlyAfterNarrationFinished && narrationFinished == false)
        {
            return;
        }

        // Example: secondsToWait 3 with the last start at 10 s; Play at 12 s returns, and Play at
        // 13.1 s plays. startedPlayingAtTime starts at 0, so the first 3 seconds of play time are
        // blocked too.
        if (playOnlyIfSecondsHavePassed &&
            (Time.time - startedPlayingAtTime) < secondsToWait)
        {
            return;
        }

        startedPlayingAtTime = Time.time;

        if (audioSource != null) audioSource.Play();

        isPlaying = true;

        if (fadeIn)
        {
            // Tweens from 0 up to the volume just set, so the fade ends at the current level.
            FadeIn(audioSource.volume);
        }

        if (fadeOnStop)
        {
            // Restores full volume after an earlier FadeOut left it at 0.
            audioSource.volume = originalVolumeAdjustedByNarration * menuVolume;
        }
    }

    public float GetVolume()
    {
        return originalVolume;
    }

    public void SetVolume(float newValue)
    {
        originalVolume = newValue;
        // Applies the new base volume at once, lowered for narration if that applies and scaled by
        // the channel volume.
        audioSource.volume = originalVolumeAdjustedByNarration * menuVolume;
    }

    public float fadeDuration = 1f;

    public override void Stop()
    {

        if (fadeOnStop)
        {
            // Only fades the volume; the source is not stopped and isPlaying is not cleared.
            FadeOut();
        }
        else
        {
            audioSource.Stop();
            isPlaying = false;
        }
    }



    void NarrationStateChanged(NarrationState val)
    {

        if (iAmDead) return;

        // Finished and Stopped are both treated as the end of narration; other states are ignored.
        if (val == NarrationState.Finished || val == NarrationState.Stopped)
        {
            OnNarrationEnded();
        }
        else if (val == NarrationState.Playing)
        {
            OnNarrationStarted();
        }



    }

    void OnNarrationEnded()
    {
        if (iAmDead) return;

        // Set before the fade target is read, so the property returns the unlowered volume.
        narrationFinished = true;

        if (lowerVolumeDuringNarration)
        {
            FadeTo(originalVolumeAdjustedByNarration * menuVolume);
        }
    }

    public float duration = -1;
    void OnNarrationStarted()
    {

        if (audioSource == null) return;

        narrationFinished = false;



        // Cancels the current tween by id, so a fade in progress cannot override the lowered level
        // set below.
        LeanTween.cancel(anim.id);
        if (iAmDead) return;

        if (lowerVolumeDuringNarration)
        {
            // narrationFinished was cleared above, so this gives the lowered level; the else
            // branch restores full volume.
            audioSource.volume = originalVolumeAdjustedByNarration * menuVolume;
        }
        else
        {
            audioSource.volume = originalVolume * menuVolume;
        }
    }

    bool playingWhenFocusLost = false;
    float menuVolume = 1;
    void OnApplicationFocus(bool focusStatus)
    {
        if(iAmDead) return;

        if (Application.isPlaying)
        {
            // When focus returns after sound was playing, looping and narration sounds restart
            // with an immediate Stop and then Play. fadeOnStop is cleared only around the Stop so
            // it is not a fade. Play's gates still apply.
            if (focusStatus == true && playingWhenFocusLost == true)
            {
                if (audioSource.loop || soundType == SoundType.Narration)
                {
                    bool tempFadeOnStop = fadeOnStop;

                    fadeOnStop = false;
                    Stop();
                    fadeOnStop = tempFadeOnStop;
                    Play();
                }
                playingWhenFocusLost = false;
            }
            else if (focusStatus == false)
            {
                // Records whether the source was playing at the moment focus was lost.
                playingWhenFocusLost = audioSource.isPlaying;
            }
        }
    }
}

/// <summary>
/// Holds one owner SoundElement. SoundElement.Play stops the current owner and then registers
/// itself through makeOwner.
/// </summary>
public class SoundElementMutex : MonoBehaviour
{
    SoundElement _elementWithLock;
    public SoundElement elementWithLock
    {
        get
        {
            return _elementWithLock;
        }
    }

    void Start()
    {

    }

    public void makeOwner(SoundElement e)
    {
        _elementWithLock = e;
    }
}
