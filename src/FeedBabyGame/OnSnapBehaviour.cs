/*
 * Handles a drag item's SnapToSpot callbacks in the baby game. A correct snap plays
 * OnSnapSequence, hides the item, shows and jiggles the target spot, raises MatchEvent, then runs
 * whichever optional hooks are assigned. A wrong snap plays the same sequence, may hide the item,
 * and raises MisMatchEvent.
 */
using UnityEngine;
using GameBasics;

namespace FeedBabyGame {
	public class OnSnapBehaviour : MonoBehaviour {
		
		public bool disableOnWrongSnap;
		
		public Sequence OnSnapSequence;
		private SnapToSpot snapToSpot;

		public EnableFromList enableFrom;
		public GameObject enableTarget;
		
		public SetSprite spriteSet;

		public ShiftSpriteOnEnable sendMessage;

		void Awake()
		{
			snapToSpot = GetComponent<SnapToSpot>();
			// Falls back to a ShiftSpriteOnEnable on the same object when none is assigned.
			if(sendMessage==null)
				sendMessage = GetComponent<ShiftSpriteOnEnable>();
			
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
			if(OnSnapSequence)
			{
				OnSnapSequence.Play();
			}
			// Deactivating this object runs OnDisable and unsubscribes, so the item cannot report
			// again; the rest of this method still runs.
			snapToSpot.gameObject.SetActive(false);
			// Activates the spot in case it was hidden.
			snapToSpot.spot.gameObject.SetActive(true);
			var jiggle = snapToSpot.spot.GetComponent<Jiggle>();
			if(jiggle != null) {
				jiggle.StartJiggle();
			}

			var e = new MatchEvent();
			e.matchItem = this.transform;
			Events.instance.Raise(e);

			if(enableFrom!=null)
				enableFrom.EnableObj(enableTarget);
			if(spriteSet!=null)
				spriteSet.Set(GetComponent<SpriteRenderer>().sprite);
			if(sendMessage!=null)
				sendMessage.OnSnapped();
		}
		
		void OnWrongSpot(Transform wrongSpot)
		{
			if(OnSnapSequence)
			{
				OnSnapSequence.Play();
			}
			
			if(disableOnWrongSnap)
			{
				this.gameObject.SetActive(false);
			}
			
			var e = new MisMatchEvent();
			e.wrongSpot = wrongSpot;
			Events.instance.Raise(e);
		}
	}
}
