/*
 * Plays sequenceToPlay each time a GenericGameEvent is raised while this component is enabled.
 */
using UnityEngine;

public class PlaySequenceOnGameEvent : MonoBehaviour {

    public Sequence sequenceToPlay;

	void OnEnable () {
        Events.instance.AddListener<GenericGameEvent>(PlaySequence);
	}

    void OnDisable()
    {
        Events.instance.RemoveListener<GenericGameEvent>(PlaySequence);
    }
	
	void PlaySequence(GenericGameEvent e)
    {
        sequenceToPlay.Play();
    }
}
