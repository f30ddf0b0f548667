/*
 * Drives a shared AfterEffectAnimation as a playable element, optionally limited to a frame
 * section. Play takes control of the animation from whichever element held it, rewinds if asked
 * and starts it. The animation is left looping, and LateUpdate compares each frame with the one
 * seen on the last update to notice a wrap or a frame outside the section, then stops or jumps
 * back. Stop parks or pauses the animation, releases control and raises onStopEvent.
 * TestIfOnOrPassedFrame uses the same last-frame record to tell callers whether a given frame was
 * crossed since the previous update.
 */
using UnityEngine;

public delegate void OnStopEventHandler();


public class AfterEffectElement : Element
{
    public bool restartOnPlay=true;
    public AfterEffectAnimation afterAffectAnim;
    bool passedFrameOne;

    #region SectionOptions
    public bool playOnlySection;
    public int sectionStartFrame;
    public int sectionEndFrame;
    #endregion
    public bool clampOnEnd;
    public bool loop;
    public bool pauseOnStop;
    public bool restartOnEnable;
    public bool setAnimOpacityFullOnPlay;

    public OnStopEventHandler onStopEvent;
    /// <summary>
    /// Frame seen at the end of the previous LateUpdate; Play and Stop reset it so a rewind isn't
    /// mistaken for a wrap.
    /// </summary>
    int frameFromLastUpdate;

    #region UsurptAnim
    private delegate void UsurpPlay(string geoName);

    /// <summary>
    /// Static, so every element in the scene shares it; each instance adds its Stop(string) in
    /// Awake and removes it in OnDestroy.
    /// </summary>
    private static event UsurpPlay ITakeAnim;
    #endregion

    public int durationInFrames
    {
        get
        {
            // Absolute, so section bounds given in either order work: 10 and 40, or 40 and 10,
            // both give 30.
            return Mathf.Abs(sectionStartFrame - sectionEndFrame);
        }
    }

    public float lenghtInSeccons
    {

        get
        {

            return ((durationInFrames * 6) / 60);
        }
    }

    void Awake()
    {
       
        if (!afterAffectAnim)
            afterAffectAnim = GetComponent<AfterEffectAnimation>();

        // The animation itself always loops and never autoplays; this element decides when to stop
        // or wrap it. An element made by CreateNew wakes before its animation is handed to it, so
        // CreateNew sets these two then.
        if (afterAffectAnim)
        {
            afterAffectAnim.Loop = true;
            afterAffectAnim.PlayOnStart = false;
        }
        ITakeAnim += Stop;
    }

    void Start(){}

    void OnDestroy()
    {
        ITakeAnim -= Stop;
    }

   

    public override void Hide()
    {
        Stop();
        // Stops first so control and onStopEvent are handled before the animation's GameObject is
        // deactivated.
        afterAffectAnim.gameObject.SetActive(false);
    }

    void InvokeOnStopEvent()
    {
        if (onStopEvent != null)
            onStopEvent();
    }

    void LateUpdate()
    {
        if (isPlaying)
        {


            if (playOnlySection)
            {
                if (afterAffectAnim.currentFrame > sectionEndFrame || afterAffectAnim.currentFrame < sectionStartFrame)
                {
                    // Leaving the section ends a one-shot play; with loop or mouseHeldDownLoop the
                    // frame jumps back to sectionStartFrame instead.
                    if (!loop && !mouseHeldDownLoop)
                        Stop();
                    else
                        afterAffectAnim.currentFrame = sectionStartFrame;
                }
            }

            // isPlaying is tested again because the section check above may already have stopped
            // the element. The animation itself loops, so a frame lower than the last update's
            // means it wrapped: 98 then 2 stops a non-looping element.
            if (isPlaying && !loop && !mouseHeldDownLoop)
            {
                if (afterAffectAnim.currentFrame < frameFromLastUpdate)
                    Stop();
            }


            frameFromLastUpdate = afterAffectAnim.currentFrame;
        }
    }

    void Stop(string geoName)
    {
        // Reacts only when the given name matches the animation's GameObject name.
        if (geoName == afterAffectAnim.gameObject.name)
            Stop();
    }



    public override void Stop()
    {
        frameFromLastUpdate = afterAffectAnim.currentFrame;

        // With pauseOnStop the animation stays on its current frame.
        if (pauseOnStop)
        {
            afterAffectAnim.Stop();

        }
        else
        {
            // Without pauseOnStop the animation is parked: with clampOnEnd on sectionEndFrame or
            // lastFrame, otherwise on sectionStartFrame or frame 0.
            if (playOnlySection)
            {
                if (clampOnEnd)
                    afterAffectAnim.GoToAndStop(sectionEndFrame);
                else
                    afterAffectAnim.GoToAndStop(sectionStartFrame);
            }
            else
            {
                if (clampOnEnd)
                    afterAffectAnim.GoToAndStop(afterAffectAnim.lastFrame);
                else
                    afterAffectAnim.GoToAndStop(0);
            }
        }
        isPlaying = false;

        // Control is released only if this element still holds it, so stopping an element that
        // another has displaced doesn't clear the newer owner.
        if (afterAffectAnim.elementCurrentlyControlling == this)
            afterAffectAnim.elementCurrentlyControlling = null;

        // isPlaying is already false here, so handlers see the element as stopped.
        InvokeOnStopEvent();
    }

    public override void Play()
    {
        // The animation is shared, so the previous controller is stopped first, which also runs
        // its onStopEvent; that controller can be this element itself.
        if (afterAffectAnim.elementCurrentlyControlling)
            afterAffectAnim.elementCurrentlyControlling.Stop();

        if (restartOnPlay)
            GoToBeginning();

       

     
        
        afterAffectAnim.OnEditorFrameChange();
        afterAffectAnim.Play();
        // Recorded after the rewind so the next LateUpdate doesn't read the jump back to the start
        // as a wrap and stop at once.
        frameFromLastUpdate = afterAffectAnim.currentFrame;

        isPlaying = true;
        afterAffectAnim.elementCurrentlyControlling = this;

        // The new opacity is shown through a forced redraw of the current frame.
        if (setAnimOpacityFullOnPlay)
        {
            afterAffectAnim.opacity = 1f;
            afterAffectAnim.GoToCurrentFrameForced();
        }

    }
    public bool TestIfOnOrPassedFrame(int frame)
    {
        // Crossed going forward: previous frame 10, current 14, frame 12 gives true.
        if (afterAffectAnim.currentFrame >= frame && frameFromLastUpdate <= frame)
        {
            return true;
        }

        // Crossed across a wrap: previous 95, current 3, frame 98 gives true, unless a section is
        // set and 98 lies outside it.
        if (afterAffectAnim.currentFrame < frameFromLastUpdate &&
            frameFromLastUpdate < frame)
        {

            if (playOnlySection)
            {
                if (frame <= sectionEndFrame && frame >= sectionStartFrame)
                    return true;
                else return false;

            }
            else
                return true;
                

        }



        return false;
    }


    public void OnEnable()
    {
        // Only rewinds the animation; it doesn't start playing.
        if (restartOnEnable)
        {
            GoToBeginning();

        }
    }

    public void SetToPlayOnlySectionAndClampOnEnd()
    {
        playOnlySection = true;
        clampOnEnd = true;
    }

    void GoToBeginning()
    {
        if (playOnlySection)
        {
            afterAffectAnim.currentFrame = sectionStartFrame;
        }
        else
        {

            afterAffectAnim.currentFrame = 0;
        }

        // The frame field is set first, then GoToCurrentFrame makes the animation show it.
        afterAffectAnim.GoToCurrentFrame();
    }

    void GoToFirstFrame()
    {
    }

    public int GetDuration()
    {
        int duration;
        // The section span is end minus start, not absolute like durationInFrames: 10 to 40 gives
        // 30, and 40 to 10 gives -30. Without a section, the whole animation's totalFrames is
        // used, looked up on this GameObject if the field is unset.
        if (playOnlySection)
            duration = sectionEndFrame - sectionStartFrame;
        else
       if (afterAffectAnim != null)
            duration = afterAffectAnim.totalFrames;
        else
            duration = GetComponent<AfterEffectAnimation>().totalFrames;

        return duration;
    }

    public static AfterEffectElement CreateNew(string name)
    {
        // AddComponent runs Awake right away, before any animation is assigned; the new element
        // defaults to section play clamped at the end.
        AfterEffectElement newElement = new GameObject(name).AddComponent<AfterEffectElement>();
        newElement.playOnlySection = true;
        newElement.clampOnEnd = true;

        return newElement;

    }

    public static AfterEffectElement CreateNew(string name, AfterEffectAnimation anim, int startFrame, int endFrame)
    {

        var element = CreateNew(name);
        element.afterAffectAnim = anim;
        anim.Loop = true;
        anim.PlayOnStart = false;
        element.sectionStartFrame = startFrame;
        element.sectionEndFrame = endFrame;

        return element;
    }


}
