/*
 * Awake creates a static LensedValue of GlassEffect and subscribes to its lenseChanged stream.
 * Each combined effect it publishes is copied into the broken-glass camera filter. Each of the
 * four crack strengths is capped at 128 first, so other code changes the filter by adding lenses
 * to glassEffectValue rather than touching the filter directly.
 */
using System;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace camEffect
{
    public class CameraEffectControl : MonoBehaviour
    {
        /// <summary>
        /// Reassigned in every Awake. Lenses added to an earlier LensedValue no longer reach this
        /// filter.
        /// </summary>
        public static LensedValue<GlassEffect> glassEffectValue;
        public CameraFilterPack_TV_BrokenGlass glassEffect;
        

        private void Awake ()
        {
            glassEffectValue = new LensedValue<GlassEffect>();
            // The subscription is disposed with this GameObject, so later lens changes do nothing.
            glassEffectValue.lenseChanged.Subscribe( g => UpdateGlass( g ) ).DisposeWith( this.gameObject );
        }

        void UpdateGlass( GlassEffect g )
        {
            // Only an upper cap: 200 becomes 128, while values at or below 128 pass through
            // unchanged.
            if ( g.Broken_Small > 128f)
                g.Broken_Small = 128f;
            if ( g.Broken_Medium > 128f)
                g.Broken_Medium = 128f;
            if ( g.Broken_High > 128f)
                g.Broken_High = 128f;
            if ( g.Broken_Big > 128f)
                g.Broken_Big = 128f;
                

            // Both branches assign the same values; a crack element takes its own lens off after its
            // timeToRemove.
            if ( g.TimeToRevert == 0f )
            {
                glassEffect.Broken_Small = g.Broken_Small;
                glassEffect.Broken_Medium = g.Broken_Medium;
                glassEffect.Broken_High = g.Broken_High;
                glassEffect.Broken_Big = g.Broken_Big;
            }
            else
            {
                glassEffect.Broken_Small = g.Broken_Small;
                glassEffect.Broken_Medium = g.Broken_Medium;
                glassEffect.Broken_High = g.Broken_High;
                glassEffect.Broken_Big = g.Broken_Big;
            }
        }

        private void Start ()
        {

        }
    }
}
