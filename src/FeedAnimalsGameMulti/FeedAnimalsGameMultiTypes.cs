/*
 * Plain data types for the multi-animal feeding game. They cover the inspector input that
 * FeedAnimalsGameMultiManager.Initialize reads, the MatchPair and AnimalMatch records it builds
 * from that input, and the two events that OnSnapBehaviour raises.
 */
using UnityEngine;
using System.Collections.Generic;

using GameBasics;

namespace FeedAnimalsGameMulti {
	[System.Serializable]
	public class MatchPair
	{
		public Transform itemToSnap;
		public List<AnimalMatch> animals = new List<AnimalMatch>();
		
		/// <summary>
		/// OnMatchEvent sets this when the item is dropped on any of its pair's spots, even a busy
		/// one.
		/// </summary>
		public bool hasSnapped = false;

		private Sequence foodEatSequencePassed;
		
		public MatchPair(Transform itemToSnap, List<AnimalMatch> animals)
		{
			this.itemToSnap = itemToSnap;
			this.animals = animals;
		}
	}
	
	[System.Serializable]
	public class AnimalMatch
	{
		public AnimalSpot spot;
		public Sequence foodMatchSequence;
		
		public AnimalMatch(AnimalSpot spot, Sequence foodMatchSequence)
		{
			this.spot = spot;
			this.foodMatchSequence = foodMatchSequence;
		}
	}
	
	//called before they are actually initialized
	[System.Serializable]
	public class MatchSetToInit
	{
		public Sprite sprite;
		public List<AnimalMatchToInit> animals = new List<AnimalMatchToInit>();
	}
	
	//called before they are actually initialized
	[System.Serializable]
	public class AnimalMatchToInit
	{
		/// <summary>
		/// Must equal the name of a child under "spots", such as one created from an AnimalToInit.
		/// </summary>
		public string animalName;
		public Sequence FoodMatchSequence;
	}
	
	[System.Serializable]
	public class AnimalToInit
	{
		public string animalName;
		public Sequence animalMisMatchSequence;
	}
	
	
	
	public class MatchEvent : GameEvent
	{
		public Transform matchItem;
		/// <summary>
		/// The spot the item snapped to, compared with each AnimalSpot's transform.
		/// </summary>
		public Transform spot;
	}
	
	public class MisMatchEvent : GameEvent
	{
		public Transform wrongSpot;
	}
}
