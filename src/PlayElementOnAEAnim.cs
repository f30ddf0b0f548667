/*
 * Plays an Element each time an AfterEffectAnimation passes frameToPlayOn, then hands repeatTimes
 * to the Element's repeat queue.
 */
using UnityEngine;

public class PlayElementOnAEAnim : MonoBehaviour
{
    public AfterEffectAnimation AEObserved;
    public Element element;
    public int frameToPlayOn = 1;
    public int repeatTimes = 0;
    private int lastFrame = 0;
    public bool stopWhenAEStops = false;


    void Start()
    {
        if (!element)
            element = gameObject.GetComponent<Element>();
    }

    void Update()
    {
        if (AEObserved.isPlaying && AEObserved.gameObject.activeInHierarchy)
        {
            // Fires when the target frame was crossed since the last Update. For example, target
            // 10, last frame 8, now 11.
            if (frameToPlayOn > lastFrame && frameToPlayOn <= AEObserved.currentFrame)
            {
                element.Play();

                element.SetRepeatQueue(repeatTimes);
            }
            else if (frameToPlayOn <= AEObserved.currentFrame && AEObserved.currentFrame < lastFrame)
            {
                // Covers a loop back to an earlier frame that is still at or past the target. For
                // example, target 1, last frame 40, now 2.
                element.Play();
                element.SetRepeatQueue(repeatTimes);
            }

            lastFrame = AEObserved.currentFrame;
        }
        else
        {
            if (stopWhenAEStops && element.isPlaying)
            {
                element.Stop();
            }
            // Resetting to 0 lets the target fire again when the animation restarts.
            lastFrame = 0;
        }
    }
}
