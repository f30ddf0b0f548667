/*
 * Records which sequence of a group is playing and drives an optional idle sequence around it.
 * Awake hands itself to each listed sequence and to the idle one. Sequence.Play calls IAmPlaying,
 * which stops the idle sequence, and Sequence stops call IHaveStopped, which may restart it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SequenceMutex : MonoBehaviour 
{

	private Sequence sequenceCurrentlyPlaying;
	public Sequence SequenceCurrentlyPlaying
	{
		get { return sequenceCurrentlyPlaying; }
	}
	public Sequence optionalIdleSequence;
	public bool onlyIdleIsAffected = true;
	public bool playIdleAutomatically = true;

	public List<Sequence> mutex = new List<Sequence>();

	public void Awake()
	{
		foreach (var sequence in mutex)
		{
			if(sequence != null)
			{
				sequence.SetMutex(this);
			}
		}

		if(optionalIdleSequence != null)
		{
			if (playIdleAutomatically)
			{
				optionalIdleSequence.playOnPageStart = true;
			}
			optionalIdleSequence.mutexForWhichImIdle = this;
		}
	}

	public void IAmPlaying(Sequence sequence)
	{
		sequenceCurrentlyPlaying = sequence;
		if(optionalIdleSequence != null)
		{
			optionalIdleSequence.Stop();
		}
	}
	public void IHaveStopped(Sequence sequence)
	{
		// A stop from a sequence that is no longer recorded is ignored.
		if (sequence == sequenceCurrentlyPlaying)
		{
			sequenceCurrentlyPlaying = null;

			if(optionalIdleSequence != null)
			{
				if (playIdleAutomatically)
					optionalIdleSequence.Play();
			}
		}
	}
}
