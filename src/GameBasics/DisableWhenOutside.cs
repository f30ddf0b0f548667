/*
 * Registers with the sibling WhenOutside in Awake and deactivates its GameObject when that
 * component reports leaving the area.
 */
using UnityEngine;

namespace GameBasics
{
	public class DisableWhenOutside : MonoBehaviour, WentOutsideBehaviour
	{
		

		void Awake ()
		{
			WhenOutside whenOutside = GetComponent<WhenOutside>();
			whenOutside.behaviours.Add(this); 
			
		}
		
		public void OnWentOutside ()
		{
			gameObject.SetActive( false ); 
		}
	 
	}
}
