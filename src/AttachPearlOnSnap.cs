/*
 * Listens for a snap reported by the sibling SnapToSpot, then switches that SnapToSpot off and
 * attaches the sibling Pearl to the assigned pearlArray.
 */
using UnityEngine;
using GameBasics;

public class AttachPearlOnSnap : MonoBehaviour {

    private SnapToSpot snapToSpot;
    private Pearl pearl;

    public PearlArray pearlArray;

	
    /// <summary>
    /// Both components are looked up in Awake because Unity runs Awake before OnEnable, and
    /// OnEnable subscribes through snapToSpot.
    /// </summary>
    void Awake()
    {
        snapToSpot = this.GetComponent<SnapToSpot>();
        pearl = this.GetComponent<Pearl>();
    }
	
	void OnEnable () {
        this.snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
	}

    void OnDisable()
    {
        this.snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
    }
	
    void OnSnappedToSpot(Transform spot)
    {
        this.snapToSpot.enabled = false;
        this.pearl.Attach(pearlArray);
    }
}
