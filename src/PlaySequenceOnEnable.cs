/*
 * Plays a Sequence each time this object is enabled, taking one from the same object if none is
 * set.
 */
using UnityEngine;

public class PlaySequenceOnEnable : MonoBehaviour {

    public Sequence sequenceToPlay;

    public void OnEnable()
    {
        if (sequenceToPlay == null)
            sequenceToPlay = GetComponent<Sequence>();
        sequenceToPlay.Play();
    }

}
