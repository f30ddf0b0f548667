/*
 * Plays a registered element by name whenever the SnapToSpot fails to snap, and an empty name
 * plays nothing.
 */
using UnityEngine;
using GameBasics;

public class PlayOnFailToSnap : MonoBehaviour {

    public SnapToSpot snapToSpot;
    public string elementToPlay = string.Empty;

	void Awake () {
        if (snapToSpot == null) {
            snapToSpot = GetComponent<SnapToSpot>();
        }

        // The handler is subscribed once in Awake and never removed, so it still reacts while this
        // component is disabled.
        snapToSpot.failedToSnapEvent += FailSnap;
	}
	
	void FailSnap () {
        if (string.Empty == elementToPlay) {
            return;
        }
        RegisterElement.Get(elementToPlay).Play();
	}
}
