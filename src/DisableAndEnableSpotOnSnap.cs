/*
 * On snap, shows the target spot, reports a placed piece, starts a Jiggle if the snapped object
 * has one, and hides this object.
 */
using UnityEngine;
using GameBasics;

public class DisableAndEnableSpotOnSnap : MonoBehaviour {

	private SnapToSpot snapToSpot;

	void Awake()
	{ 
		snapToSpot = GetComponent<SnapToSpot>();
	}

	void OnEnable () {
		snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
	}

	void OnDisable () {
		snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
	}

	void OnSnappedToSpot(Transform spot) {
		snapToSpot.spot.gameObject.SetActive(true);
		// gameType is left at its default, so only a GameFinish whose gameType equals that default
		// counts it.
		Events.instance.Raise(new PiecePlacedEvent());
		Jiggle jiggleComponent = snapToSpot.GetComponent<Jiggle>();
		if (jiggleComponent != null)
		{
			jiggleComponent.StartJiggle();
		}
		gameObject.SetActive(false);
	}	
}
