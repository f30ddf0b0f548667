/*
 * Checks each frame whether the object has left an area, given either by a Boundary or by min/max
 * limits. On leaving, it notifies every registered WentOutsideBehaviour and then raises
 * wentOutsideEvent. The alreadyRaised flag limits this to once per exit, and it is cleared when
 * the object is back inside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace GameBasics
{
	public class WhenOutside : MonoBehaviour 
	{
		public float maxX = 100;
		public float maxY = 100;
		public float minX = -100;
		public float minY = -100;
		public Boundary useBoundary; 

		
		Transform myTransform; 
		
		public List<WentOutsideBehaviour> behaviours = new List<WentOutsideBehaviour>(); 
		public EventDelegate wentOutsideEvent; 
		
		[NonSerialized]public bool alreadyRaised; 
	 
	    void Awake ()
		{
			myTransform = transform; 
		}
		
		// Update is called once per frame
		void Update() 
		{
			if ( !alreadyRaised && IsOutside() ) RaiseEvent();
			else if ( !IsOutside() ) ResetWhenBackInSafeZone(); 
		}
		
		bool IsOutside()
		{
			if ( useBoundary )
			{
				return ! useBoundary.Contains(myTransform.position); 
			}
			// Comparisons are strict, so with maxX 100 a position of exactly 100 still counts as
			// inside.
			if ( myTransform.position.x > maxX ) return true; 
			if ( myTransform.position.y > maxY ) return true; 
			if ( myTransform.position.x < minX ) return true; 
			if ( myTransform.position.y < minY ) return true; 
			return false; 
		}
		
		void RaiseEvent()
		{
			foreach ( var behaviour in  behaviours )
			{
				behaviour.OnWentOutside(); 
			}
			wentOutsideEvent.Raise();
			
			alreadyRaised = true; 
		}
		
		void ResetWhenBackInSafeZone()
		{
			alreadyRaised = false; 
		}
	}
	
}
