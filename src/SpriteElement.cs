/*
 * Drives an Animator state named "Anim" through a "ShouldPlay" bool and manages the renderer's
 * material alpha for hide-when-idle, fade-in and fade-out. LateUpdate detects each pass through
 * the clip when the fractional normalized time wraps back to a smaller value, and calls AnimEnded.
 * AnimEnded either uses up a queued repeat, loops, or stops. Update changes alpha each frame while
 * playing. ClampOnEnd freezes the sprite near its last frame instead of hiding it, and
 * resetClampOnReenabled freezes it near the first frame on enable.
 */
using UnityEngine;




public class SpriteElement : Element {

	private Animator spriteToPlay;
    private Renderer cachedRenderer;

	public bool invisWhenNotPlaying;

	public bool loop;

	public bool fadeIn;

	public float fadeInSpeed = 1f;
	public bool fadeOut;

	public float fadeOutSpeed = 1f;

	/// <summary>
	/// Fraction of each pass (0 to 1) after which fade-out begins.
	/// </summary>
	public float fadeOutNormalizedStartingTime = 0f;

    bool inAnimState;
	public bool ClampOnEnd;


    public bool resetClampOnReenabled;

	bool fadingIn;
	bool fadingOut;
	int hashedAnimName;

    public override void SetRepeatQueue(int value)
    {
        repeatQueue = value;
    }

    /// <summary>
    /// Extra passes to play before the loop-or-stop rule applies; each wrap uses one.
    /// </summary>
    int repeatQueue = 0;

    void Awake()
	{
		spriteToPlay = GetComponent(typeof(Animator)) as Animator;
        cachedRenderer = GetComponent<Renderer>();
	}

	// Use this for initialization
	public void Start () {
		if (invisWhenNotPlaying){
            Color col = cachedRenderer.material.color;
            col.a=0;
			cachedRenderer.material.color=col;
		}

		if (fadeIn)
		{
			fadingIn = true;
		}
		// Hashed once so Play and Stop can jump to the state by hash.
		hashedAnimName = Animator.StringToHash("Anim");
		spriteToPlay.SetBool("ShouldPlay", false);
	}

	public override void Play () {
		spriteToPlay.speed=1;
        isPlaying = true;
        spriteToPlay.SetBool("ShouldPlay", true);
		spriteToPlay.Play(hashedAnimName, 0, 0f);
        // No fractional time (0 to 1) is below -2, and skipaframe keeps the next reading from
        // being stored. Detecting a wrap therefore needs two fresh readings after a restart.
        lastNormalizedTime = -2;
        skipaframe = true;

        ResetAlpha();
	}

    public void ResetPosition()
    {
        spriteToPlay.Play(hashedAnimName, 0, 0f);
    } 

	void ResetAlpha()
	{        
		fadingOut = false;
		fadingIn = false;
		if (invisWhenNotPlaying)
		{
			
			// When fading in, alpha starts at 0 so the fade begins from invisible.
			if (isPlaying && !fadeIn)
			{
				Color col = cachedRenderer.material.color;
				col.a = 1;                
				cachedRenderer.material.color = col;
			}
			else
			{                
				Color col = cachedRenderer.material.color;
				col.a = 0;
				cachedRenderer.material.color = col;
			}
		}
		else
		{
            Color col = cachedRenderer.material.color;
			col.a = 1;
			cachedRenderer.material.color=col;
		}

		if (fadeIn && isPlaying)
		{
			fadingIn = true;
		}
	}

	public void AnimEnded()
	{
		// Queued repeats take priority over loop; each resets alpha and flags without restarting
		// the Animator.
		if (repeatQueue > 0)
		{
			repeatQueue--;
			ResetAlpha();
		}
		else
		{
			if (loop)
			{
				ResetAlpha();
			}
			else
			{
				Stop();
			}
		}
	}

	void FadeOut()
	{
		fadingOut = true;
		fadingIn = false;
	}

	void FadeIn()
	{
		fadingOut = false;
		fadingIn = true;
	}

	public override void Stop () {        
        Debug.Log("reachednormalizedTime");        

        if (ClampOnEnd)
        {            
            // Jumps to 0.99 of the clip and sets speed to 0, holding near the last frame without
            // clearing ShouldPlay or alpha.
            spriteToPlay.Play(hashedAnimName, 0, 0.99f);
            spriteToPlay.speed = 0;
            isPlaying = false;
        }
        else
        {

            spriteToPlay.SetBool("ShouldPlay", false);

            isPlaying = false;
            ResetAlpha();
        }
        lastNormalizedTime = -2;
        skipaframe = true;
	}

    void OnEnable()
    {
        if (resetClampOnReenabled)
        {            
            Debug.Log("OnReenabled called");
            spriteToPlay.SetBool("ShouldPlay", true);
            // Holds at 0.01 of the clip with speed 0, leaving the element not playing and frozen
            // near its first frame.
            spriteToPlay.Play(hashedAnimName, 0, 0.01f);
            spriteToPlay.speed = 0;
            isPlaying = false;
            ResetAlpha();

            lastNormalizedTime = -2;
            skipaframe = true;
        }
    }

    void Update()
    {
        if (isPlaying)
        {
            if (fadingOut)
            {
                Color col = cachedRenderer.material.color;
                // No lower bound here; ResetAlpha (on wrap or Stop) ends the fade-out.
                col.a -= fadeOutSpeed * Time.deltaTime;
                cachedRenderer.material.color = col;
            }



            if (fadingIn)
            {
                Color col = cachedRenderer.material.color;
                col.a += fadeInSpeed * Time.deltaTime;
                cachedRenderer.material.color = col;
                // Stops once opaque. Example: fadeInSpeed 1 reaches full alpha in about one
                // second.
                if (col.a >= 1)
                {
					fadingIn = false;
                }
            }
        }
    }

    bool skipaframe;

    float lastNormalizedTime = -2;
    void LateUpdate()
    {

        if (isPlaying)
        {
            AnimatorStateInfo asi = spriteToPlay.GetCurrentAnimatorStateInfo(0);
            float normalizedTime = asi.normalizedTime;

            // Determine fractional part
            normalizedTime -= Mathf.Floor(normalizedTime);

            if (normalizedTime < lastNormalizedTime)
            {
                AnimEnded();
            }
            else if (fadeOut && !fadingOut)
            {
                // Checked again each frame until the fade starts. For example, 0.5 starts it
                // halfway through the pass.
                if (normalizedTime > fadeOutNormalizedStartingTime)
                {
                    FadeOut();
                }
            }

			if (skipaframe)
			{
				skipaframe = false;
			}
			else
			{
				lastNormalizedTime = normalizedTime;   
			}
        }

    }

}
