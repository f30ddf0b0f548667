/*
 * Lets a sound overlap itself: each Play clones this whole object and plays the copy, which
 * destroys itself once its OnStoppedPlaying fires.
 */
using Invert.uFrame.Editor;
using UniRx;
using UnityEngine;

public class BatchedSoundElement : SoundElement
{
    public override bool isCloned()
    {
        return true;
    }

    public override void Play()
    {
        GameObject cloned = Instantiate(gameObject);
        var bsi = cloned.GetComponent<BatchedSoundElement>();
        bsi.BatchPlay();
    }

    public void BatchPlay()
    {
        OnStoppedPlaying.Subscribe(x =>
        {
            DestroyImmediate(gameObject);
        });
        base.Play();
    }
}
