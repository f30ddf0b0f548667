/*
 * Fades an AfterEffectAnimation's opacity in or out over time once played, redrawing the current
 * frame at each step.
 */
using UnityEngine;

public class FadeInAEElement : Element {

    public AfterEffectAnimation AEAnim;
    public bool getSpritesFromChildren;
    public bool fadeOut;
    public float fadeRate=1;
    public int goToFrameOnPlay = -1;
    public bool goToZeroOpacityOnPlay=true;
	// Use this for initialization
	void Awake () {

        if (!AEAnim)
            AEAnim = GetComponent<AfterEffectAnimation>();

      
    }

    void Start()
    {

        // The rate is floored at 0 so the fade can't run in the opposite direction.
        if (fadeRate < 0)
            fadeRate = 0;

    }

    // Update is called once per frame
    void Update () {
        if (isPlaying)
        {

            // Bounds are tested before stepping, so play ends on the frame after opacity reaches
            // 1, or 0 when fading out.
            if (!fadeOut && AEAnim.opacity >= 1)
            {
                isPlaying = false;
                return;
            }
            if (fadeOut && AEAnim.opacity <= 0)
            {
                isPlaying = false;
                return;
            }


             // The change per frame is fadeRate times the frame time, so at rate 0.5 a full fade
             // takes about 2 seconds.
             if (fadeOut)
                AEAnim.opacity -= (fadeRate * Time.deltaTime);
            else
                AEAnim.opacity += (fadeRate * Time.deltaTime);
            AEAnim.GoToCurrentFrameForced();

            
        }
	}
    public override void Stop()
    {
        isPlaying = false;
    }

    public override  void Play()
    {
        bool modifiedFrame = false;
        if (goToZeroOpacityOnPlay)
        {
            AEAnim.opacity = 0;
            modifiedFrame = true;
        }
        // -1 means keep the current frame; the frame is redrawn only if opacity or frame was
        // changed.
        if (goToFrameOnPlay != -1)
        {
            AEAnim.currentFrame= goToFrameOnPlay;
            modifiedFrame = true;
        } 

        if(modifiedFrame)
        AEAnim.GoToCurrentFrameForced();

        isPlaying = true;
    }


}
