using GameBasics;
using UnityEngine;

/// <summary>
/// Adds its four glass amounts on top of what other elements put on the camera glass effect, through
/// a lens. A new Play takes its last crack off first; a crack goes after timeToRemove seconds, and
/// stays while that is 0.
/// </summary>
public class CameraEffectBrokenGlassElement : Element
{
    [Range(0, 128)]
    public float Broken_Small;
    [Range(0, 128)]
    public float Broken_Medium;
    [Range(0, 128)]
    public float Broken_High;
    [Range(0, 128)]
    public float Broken_Big;
 
    public float timeToRemove = 0;

    private TimeCounter tc;
    private LenseToken token;

    public override void Play()
    {
        if (tc != null)
        {
            tc.Clear();
        }
        tc = new TimeCounter();
        if (token != null)
        {
            token.Remove();
        }

        // The lens sums rather than replaces, so several of these elements stack: 10 here plus 20
        // below gives 30.
        var lens = new Lens<camEffect.GlassEffect>(0, (g) =>
            {
                return new camEffect.GlassEffect
                {
                    Broken_Big = this.Broken_Big + g.Broken_Big,
                    Broken_High = this.Broken_High + g.Broken_High,
                    Broken_Medium = this.Broken_Medium + g.Broken_Medium,
                    Broken_Small = this.Broken_Small + g.Broken_Small
                };
            });
        token = camEffect.CameraEffectControl.glassEffectValue.AddLens(lens);
        if (timeToRemove > 0)
        {
            tc.AddAction(timeToRemove, token.Remove);
        }

    }

    /// <summary>
    /// Removing the token on disable takes this element's share back out of the camera effect.
    /// </summary>
    void OnDisable()
    {
        if (token != null)
        {
            token.Remove();
        }
    }
}
