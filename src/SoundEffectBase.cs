/*
 * Scales an AudioSource's volume by the menu volume for its sound type. Start captures the
 * source's volume as the base and subscribes to the SFX, narration or music stream. Each value
 * sets the volume to base times value and is kept in menuVolume for subclasses.
 */
using UnityEngine;
using uFrame.MVVM.Bindings;
using UniRx;

public enum SoundType
{
    Sfx,
    Narration,
    Music,
}

public class SoundEffectBase : MonoBehaviour
{
    public AudioSource audioSource;
    public SoundType soundType;

    protected float originalVolume;
    protected float menuVolume=1;
    #region Start
    // Use this for initialization
    protected virtual void Start()
    {
        if (!audioSource)
            audioSource = GetComponent<AudioSource>();

        // Captured once, so the source's inspector volume must be the unscaled level: a base of
        // 0.8 with a menu value of 0.5 gives 0.4.
        originalVolume = audioSource.volume;



        if (soundType == SoundType.Sfx)
        {
            SoundEvents.instance.volSfx.Subscribe(vol =>
            {
                audioSource.volume = originalVolume * vol;
                menuVolume = vol;

            }).DisposeWith(gameObject);
        }
        else if (soundType == SoundType.Narration)
        {
            SoundEvents.instance.volNarration.Subscribe(vol =>
            {
                audioSource.volume = originalVolume * vol;
                menuVolume = vol;

            }).DisposeWith(gameObject);
        }
        else if (soundType == SoundType.Music)
        {
            SoundEvents.instance.volMusic.Subscribe(vol =>
            {
                audioSource.volume = originalVolume * vol;
                menuVolume = vol;

            }).DisposeWith(gameObject);
        }
    }
    #endregion

    #region OnEnable
    /// <summary>
    /// Empty hooks so subclasses can override them and call base.
    /// </summary>
    protected virtual void OnEnable()
    {

    }
    #endregion
    #region OnDisable
    protected virtual void OnDisable()
    {

    }
    #endregion
}
