/*
 * Play starts fading a SoundElement's volume toward newVolume at fadeRate per second. Update then
 * steps the volume each frame until it is within 0.01 of the target or a time cap runs out.
 */
using Invert.uFrame.Editor;
using UnityEngine;

public class ChangeVolumeElement : Element
{
    public SoundElement soundElement;
    public float newVolume = 0.5f;
    public float fadeRate = 1;
    private float fadeCutOffTimer;
    private bool fading;

    private void Update()
    {
        if (fading)
        {
            var volumne = soundElement.GetVolume();

            volumne = Mathf.MoveTowards(volumne, newVolume, fadeRate*Time.deltaTime);
            soundElement.SetVolume(volumne);

            if (Mathf.Abs(volumne - newVolume) < 0.01)
            {
                fading = false;
            }

            fadeCutOffTimer -= Time.deltaTime;
            if (fadeCutOffTimer <= 0)
            {
                fading = false;
            }

        }
    }

    public override void Play()
    {
        var volumne = soundElement.GetVolume();
        // The cap is the time a full fade should take. For example, volume 1 to 0.5 at rate 1
        // gives 0.5 seconds.
        fadeCutOffTimer = Mathf.Abs((volumne - newVolume) / fadeRate);
        fading = true;

    }
}
