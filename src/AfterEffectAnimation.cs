using UnityEngine;

/// <summary>
/// Plays an animation exported from After Effects: frames advance with Time at frameRate while it
/// plays, and each drawn frame hands the animation's opacity to its footage layers.
/// </summary>
public class AfterEffectAnimation : MonoBehaviour
{
    public int totalFrames;
    public float frameRate = 25f;
    public int currentFrame;
    public bool isPlaying;
    public float opacity = 1f;
    public bool Loop;
    public bool PlayOnStart = true;

    /// <summary>
    /// The element playing a section of this animation; set and cleared by AfterEffectElement.
    /// </summary>
    public AfterEffectElement elementCurrentlyControlling;

    float frameTime;
    int drawnFrame = -1;

    public int lastFrame
    {
        get { return Mathf.Max(totalFrames - 1, 0); }
    }

    void Start()
    {
        if (PlayOnStart)
            Play();
    }

    void Update()
    {
        if (!isPlaying)
            return;

        // Time left over from one frame carries to the next, so the rate holds at any frame step.
        frameTime += Time.deltaTime * frameRate;
        while (frameTime >= 1f && isPlaying)
        {
            frameTime -= 1f;
            currentFrame++;
            if (currentFrame > lastFrame)
            {
                if (Loop)
                    currentFrame = 0;
                else
                {
                    currentFrame = lastFrame;
                    Stop();
                }
            }
        }
        GoToCurrentFrame();
    }

    public void Play()
    {
        frameTime = 0f;
        isPlaying = true;
    }

    /// <summary>
    /// Stops on the frame it has reached.
    /// </summary>
    public void Stop()
    {
        isPlaying = false;
    }

    public void GoToAndStop(int frame)
    {
        Stop();
        currentFrame = frame;
        GoToCurrentFrame();
    }

    /// <summary>
    /// Draws the current frame if it isn't the one already drawn.
    /// </summary>
    public void GoToCurrentFrame()
    {
        if (currentFrame != drawnFrame)
            GoToCurrentFrameForced();
    }

    /// <summary>
    /// Draws the current frame even if it is already drawn, so a new opacity shows at once.
    /// </summary>
    public void GoToCurrentFrameForced()
    {
        drawnFrame = currentFrame;
        foreach (AEFootage footage in GetComponentsInChildren<AEFootage>(true))
            footage.opacity = opacity;
    }

    /// <summary>
    /// Called when the frame was set from outside (the editor, or an element taking over).
    /// </summary>
    public void OnEditorFrameChange()
    {
        GoToCurrentFrame();
    }
}
