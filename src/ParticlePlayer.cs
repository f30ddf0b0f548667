/*
 * Controls the ParticleSystem on the same object, fetched lazily on first use. A static UniRx
 * Subject shared by all instances lets one OnNext restart every subscribed player. Each
 * subscription is disposed with its GameObject. Play stops before playing so emission restarts
 * from the beginning. playOnEnable starts emission each time the object is enabled.
 */
using UnityEngine;
using System;

using uFrame.MVVM.Bindings;
using UniRx;

public class ParticlePlayer : MonoBehaviour
{
	public static Subject<Unit> playPayTransEffect=new Subject<Unit>();
    public bool playOnEnable;

    private ParticleSystem _parts;
    private ParticleSystem parts
    {
        get
        {
            if (_parts == null)
            {
                _parts = GetComponent<ParticleSystem>();
            }
            return _parts;
        }
    }

	// Use this for initialization
	void Awake () {
		playPayTransEffect
			.Subscribe(_=>
			{
			    parts.Stop();
			    parts.Play();

			})
			.DisposeWith(gameObject);
	}

    void OnEnable()
    {
        if (playOnEnable)
        {
            parts.Play();
        }
    }

    public void Play()
    {
        parts.Stop();
        parts.Play();
    }

    public void Stop()
    {        
        parts.Stop();
    }
}
