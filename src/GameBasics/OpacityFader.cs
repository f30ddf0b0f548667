/*
 * Sets the opacity of a SpriteRenderer on this object, or of an AfterEffectAnimation when there is
 * no sprite. FadeDelta changes it relative to the current value, and SetAlpha sets it outright.
 */
using UnityEngine;
using UniRx;
namespace GameBasics
{
    public class OpacityFader : MonoBehaviour
    {
        SpriteRenderer sprite;
        AfterEffectAnimation AEAnim;
        void Awake()
        {
            this.GetSpriteIfPossibleDefaultToAEAnim();
        }

        void GetSpriteIfPossibleDefaultToAEAnim()
        {
            this.sprite = this.GetComponent<SpriteRenderer>();
            // A sprite takes priority: when both components exist, the animation is never looked
            // up.
            if (this.sprite == null)
                this.AEAnim = this.GetComponent<AfterEffectAnimation>();
        }

        public void FadeDelta(float amount)
        {
            // Unlike SetAlpha, this does nothing and logs nothing when neither target exists, and
            // the resulting value is not clamped.
            if (this.sprite != null)
            {
                this.FadeSpriteAbsolute(sprite.color.a + amount);
            }
            else if (this.AEAnim != null)
            {
                this.FadeAEAnimAbsolute(AEAnim.opacity + amount);
            }

        }

        public void SetAlpha(float amount)
        {
            if (this.sprite != null)
            {
                this.FadeSpriteAbsolute(amount);
            }
            else if (this.AEAnim != null)
            {
                this.FadeAEAnimAbsolute(amount);
            }
            else
            {
                Debug.Log("Opacity fader has nothing to fade");
            }
        }

        void FadeSpriteAbsolute(float amount)
        {
            var alpha = this.sprite.color.a;
            alpha = amount;
            // Color is a struct, so the whole colour is rebuilt with the old red, green and blue
            // values.
            this.sprite.color = new Color(this.sprite.color.r, this.sprite.color.g, this.sprite.color.b, alpha);
        }

        void FadeAEAnimAbsolute(float amount)
        {
            this.AEAnim.opacity = amount;
            this.AEAnim.GoToCurrentFrameForced();
        }
    }
}
