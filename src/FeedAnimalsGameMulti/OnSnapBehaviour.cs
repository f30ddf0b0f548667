/*
 * Relays a drag item's SnapToSpot callbacks to Events.instance as MatchEvent and MisMatchEvent.
 * SnapToSpot must sit on the same object. Awake caches it before OnEnable subscribes, and
 * OnDisable unsubscribes, so a deactivated item raises nothing.
 */
using UnityEngine;
using GameBasics;

namespace FeedAnimalsGameMulti
{
	public class OnSnapBehaviour : MonoBehaviour
	{
		private SnapToSpot snapToSpot;
		
		void Awake()
		{
			snapToSpot = GetComponent<SnapToSpot>();
		}
		
		void OnEnable()
		{
			snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
			snapToSpot.wrongSpotEvent += OnWrongSpot;
		}
		
		void OnDisable()
		{
			snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
			snapToSpot.wrongSpotEvent -= OnWrongSpot;
		}
		
		void OnSnappedToSpot(Transform spot)
		{

			var e = new FeedAnimalsGameMulti.MatchEvent();
			e.matchItem = this.transform;
			e.spot = spot;
			Events.instance.Raise(e);
		}
		
		void OnWrongSpot(Transform wrongSpot)
		{
			var e = new FeedAnimalsGameMulti.MisMatchEvent();
			e.wrongSpot = wrongSpot;
			Events.instance.Raise(e);
		}
	}
}
