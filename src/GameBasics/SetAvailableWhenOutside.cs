/*
 * Registers with the sibling WhenOutside and, when the object leaves the area, despawns it through
 * its AvailableToSpawn component.
 */
using UnityEngine;

namespace GameBasics
{
	public class SetAvailableWhenOutside : MonoBehaviour, WentOutsideBehaviour
	{
		WhenOutside whenOutside; 
		AvailableToSpawn availability; 
		
		void Awake ()
		{
			whenOutside = GetComponent<WhenOutside>();
			whenOutside.behaviours.Add(this); 
			availability = GetComponent<AvailableToSpawn>();			
		}
		
		public void OnWentOutside ()
		{
			availability.DeSpawn(); 
		}
	 
	}
}
