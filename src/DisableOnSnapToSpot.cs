/*
 * On snap, raises a PiecePlacedEvent tagged with gameType so that GameFinish counters of that type
 * count it, then deactivates this object, which also unsubscribes it through OnDisable.
 */
using UnityEngine;
using GameBasics;

public class DisableOnSnapToSpot : MonoBehaviour {

	private SnapToSpot snapToSpot;
	public GameType gameType;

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
		PiecePlacedEvent ev = new PiecePlacedEvent();
		ev.gameType = gameType;
		Events.instance.Raise(ev);
		gameObject.SetActive(false);
	}	
}
