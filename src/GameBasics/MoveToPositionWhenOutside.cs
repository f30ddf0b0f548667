/*
 * Registers with the sibling WhenOutside and, when the object leaves the area, moves it back to a
 * position captured once at Start.
 */
using UnityEngine;

namespace GameBasics
{
	public class MoveToPositionWhenOutside : MonoBehaviour, WentOutsideBehaviour
	{
		
		public Transform transformToSampleForPosition; 
		Vector3 positionToMoveTo; 
		Transform myTransform; 
		WhenOutside whenOutside; 
	
		void Awake ()
		{
			whenOutside = GetComponent<WhenOutside>();
			whenOutside.behaviours.Add(this); 
			myTransform = transform; 
			
		}
	
		void Start () 
		{
			// Sampled once here, so later moves of the sample transform are not followed.
			positionToMoveTo = transformToSampleForPosition.position; 
		}
	
		public void OnWentOutside ()
		{
			myTransform.position = positionToMoveTo; 
		}
	 
	}
}
