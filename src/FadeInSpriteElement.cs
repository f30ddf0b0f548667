/*
 * Fades a set of SpriteRenderers in or out by changing only their alpha, at fadeRate per second,
 * while isPlaying is true. Play arms a time limit from the first renderer's alpha. Update stops
 * when that renderer reaches its target or the limit runs out.
 */
using UnityEngine;

public class FadeInSpriteElement : Element
{
    public SpriteRenderer[] spriteRenderers;
    public bool getSpritesFromChildren;


    public bool fadeOut;
    public float fadeRate = 1;
    public float targetFadeInOpacity = 1;
    public float targetFadeOutOpacity = 0;

    private float limitTimer;


    void Start()
    {
        if (getSpritesFromChildren)
        {
            // Replaces any inspector list and also picks up a renderer on this object itself.
            spriteRenderers = this.transform.GetComponentsInChildren<SpriteRenderer>();
        }

        // Clamped so a negative rate cannot reverse the fade direction.
        if (fadeRate < 0)
            fadeRate = 0;
    }

    void Update()
    {
        if (isPlaying)
        {
            //check done state
            if (spriteRenderers.Length > 0)
            {
                // Only the first renderer is checked against the target. The others move in step,
                // and alpha is not clamped at the target.
                if (!fadeOut)
                {
                    var color = spriteRenderers[0].color;
                    if (color.a >= targetFadeInOpacity)
                    {
                        isPlaying = false;
                        return;
                    }
                }

                if (fadeOut)
                {
                    //check state for first
                    if (spriteRenderers[0].color.a <= targetFadeOutOpacity)
                    {
                        isPlaying = false;
                        return;
                    }
                }

                foreach (var renderer in spriteRenderers)
                {
                    var color = renderer.color;
                    var alpha = color.a;
                    if (fadeOut)
                    {
                        alpha -= fadeRate * Time.deltaTime;
                    }
                    else
                    {
                        alpha += fadeRate * Time.deltaTime;
                    }

                    renderer.color = new Color(color.r, color.g, color.b, alpha);
                }

                limitTimer -= Time.deltaTime;
                if (limitTimer < 0)
                {
                    isPlaying = false;
                }
            }
            else
            {
                isPlaying = false;
            }
        }

    }

    public override void Stop()
    {
        isPlaying = false;
    }

    public override void Play()
    {
        isPlaying = true;
        // With no renderers, Play leaves isPlaying true, and Update clears it on the next frame.
        if (spriteRenderers.Length == 0)
            return;
        if (fadeOut)
        {
            // For example, fading out from alpha 0.8 at rate 2 gives 0.4 seconds. Fading in from
            // 0.8 at rate 2 gives 0.1 seconds, measured toward 1 whatever targetFadeInOpacity is.
            limitTimer = spriteRenderers[0].color.a / fadeRate;
        }
        else
        {
            limitTimer = (1 - spriteRenderers[0].color.a) / fadeRate;
        }

    }
}
