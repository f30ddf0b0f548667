/*
 * Element that drives a Sequence, defaulting to one on the same object. Awake polls the sequence's
 * IsPlaying every frame through ObserveValue and copies each change into the inherited isPlaying
 * flag. Play can be skipped while the sequence is already running. Stop runs the base Stop and
 * then calls StopAll on the sequence.
 */
using UnityEngine;
using System;
using uFrame.MVVM.Bindings;
using UniRx;

public class PlaySequenceElement : Element {
	
	public Sequence sequenceToPlay;
	private ObserveValue<bool> playing;
    public bool refrainIfAlreadyPlaying;

    // Use this for initialization
    void Awake () {
        if (sequenceToPlay == null)
        {
            sequenceToPlay = GetComponent<Sequence>();
        }

        playing = new ObserveValue<bool>(() => { return this.sequenceToPlay.IsPlaying; });
        playing
            .OnChange
            .Subscribe(b => { this.isPlaying = b; })
            .DisposeWith(gameObject);
        playing.EveryFrame();
    }

    public override void Hide()
    {
        sequenceToPlay.Hide();
    }

    public override void Play()
    {
        // Both conditions must hold to skip, so a playing sequence is restarted when
        // refrainIfAlreadyPlaying is off.
        if (sequenceToPlay.IsPlaying && refrainIfAlreadyPlaying) return;
        sequenceToPlay.Play();
    }

    public override void Stop()
    {
        base.Stop();
        sequenceToPlay.StopAll();
    }
}
