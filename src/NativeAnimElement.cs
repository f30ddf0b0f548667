/*
 * Drives a legacy Animation as an Element. Play starts the clip afresh or, after Pause, resumes
 * it; Pause freezes the clip by setting its speed to 0. clipname is set in Awake from clipOverride
 * or the component's default clip, and it keys the speed changes and the check in Stop.
 */
using UnityEngine;

public class NativeAnimElement : Element
{
    public Animation nativeAnim;

    public bool clampOnEnd;
    public bool loop;
    private bool paused;

    public AnimationClip clipOverride;
    private string clipname = string.Empty;
    public bool setSpriteOpacityZeroOnStop;
    public float timeScale = 1f;

    void Awake()
    {
        if (nativeAnim == null)
        {
            nativeAnim = GetComponent<Animation>();
        }


        if (loop)
        {
            // loop wins over clampOnEnd when both are set.
            nativeAnim.wrapMode = WrapMode.Loop;
        }
        else if (clampOnEnd)
        {
            nativeAnim.wrapMode = WrapMode.Clamp;
        }
        else
        {
            nativeAnim.wrapMode = WrapMode.Default;
        }


        if (clipOverride != null)
            clipname = clipOverride.name;
        else
            clipname = nativeAnim.clip.name;


        Debug.Log("clip name" + clipname);

    }

    public override void Play()
    {
        if (clipname != string.Empty)
        {

            if (loop)
            {
                // Applied again on each Play, so changes to loop or clampOnEnd after Awake take
                // effect.
                nativeAnim.wrapMode = WrapMode.Loop;
            }
            else if (clampOnEnd)
            {
                nativeAnim.wrapMode = WrapMode.Clamp;
            }
            else
            {
                nativeAnim.wrapMode = WrapMode.Default;
            }



            if (!paused)
            {
                if (clipOverride != null)
                    nativeAnim.clip = clipOverride;

                if (nativeAnim.isPlaying)
                {
                    nativeAnim.Stop();
                }

                nativeAnim.Play();
                Debug.Log("playing native anim");
            }
            else
            {
                if (clipOverride != null)
                    nativeAnim.clip = clipOverride;

                // timeScale is applied only on resume; a fresh Play leaves the clip's speed as it
                // was.
                nativeAnim[clipname].speed = timeScale;
                paused = false;
            }
            isPlaying = true;
        }
    }

    public override void Stop()
    {
        if (setSpriteOpacityZeroOnStop && (bool)GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().color = Color.clear;
        }

        // Stops only when the component's current clip is this element's clip. If another clip has
        // been assigned to the Animation, it is left running.
        if ((nativeAnim as Animation).clip.name == clipname)
        {

            nativeAnim.Stop();
        }
        if (paused)
        {
            // Undoes a Pause, so the next Play starts the clip at timeScale speed.
            nativeAnim[clipname].speed = timeScale;
            paused = false;
        }
        isPlaying = false;
    }

    public void Pause()
    {
        nativeAnim[clipname].speed = 0;
        paused = true;
        isPlaying = false;
    }

}
