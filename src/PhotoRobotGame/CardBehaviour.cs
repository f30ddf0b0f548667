/*
 * Turns a card's selection and snap events into feedback: selecting plays the optional select
 * sequence, and snapping plays the optional snap sequence and then reports the card's GameObject
 * to the photo robot manager's static instance.
 */
using UnityEngine;
using GameBasics;




namespace PhotoRobotGame
{
	public class CardBehaviour : MonoBehaviour
	{
		public Sequence selectSequence;
		public Sequence snapSequence;
		Selectable selectable;
		SnapToSpot snapToSpot;
		
		
		private void Awake()
		{
			selectable = GetComponent<Selectable>();
			snapToSpot = GetComponent<SnapToSpot>();
		}

		private void OnEnable()
		{
			selectable.selectedEvent += OnSelected;
			snapToSpot.snappedToSpotEvent += OnSnapped;
		}
		
		/// <summary>
		/// Unsubscribing here means a disabled card triggers no feedback.
		/// </summary>
		private void OnDisable()
		{
			selectable.selectedEvent -= OnSelected;
			snapToSpot.snappedToSpotEvent -= OnSnapped;
		}

		private void OnSelected()
		{
			if (selectSequence)
				selectSequence.Play();
		}
		
		private void OnSnapped(Transform wrongSpot)
		{
			if (snapSequence)
				snapSequence.Play();
			
			PhotoRobotManager.instance.CardSnapped(gameObject);
		}
	}
}
