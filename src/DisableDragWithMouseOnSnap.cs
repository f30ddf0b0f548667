/*
 * Turns off the object's DragWithMouse once its SnapToSpot snaps, so a placed piece can no longer
 * be dragged; nothing here turns it back on.
 */
using UnityEngine;
using GameBasics;

public class DisableDragWithMouseOnSnap : MonoBehaviour {

	public SnapToSpot snapToSpot;
	private DragWithMouse dragWithMouse;

	void Awake()
	{
		if(snapToSpot == null)
		{
			snapToSpot = GetComponent<SnapToSpot>();
		}
		dragWithMouse = GetComponent<DragWithMouse>();
	}

	void OnEnable () {
		snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
	}

	void OnDisable () {
		snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
	}

	void OnSnappedToSpot(Transform spot) {
		dragWithMouse.enabled = false;
	}	
}
