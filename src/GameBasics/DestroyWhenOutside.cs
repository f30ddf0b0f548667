/*
 * Registers itself in Awake with the WhenOutside on the same object; when the object leaves the
 * area, it either deactivates or destroys its GameObject.
 */
using UnityEngine;

namespace GameBasics
{
	public class DestroyWhenOutside : MonoBehaviour, WentOutsideBehaviour
	{
		public bool disableInstead; 
		WhenOutside whenOutside; 
		
		void Awake ()
		{
			whenOutside = GetComponent<WhenOutside>();
			whenOutside.behaviours.Add(this); 
			
		}
	 
		
		public void OnWentOutside ()
		{
			if ( disableInstead )
			{
				gameObject.SetActive(false); 
			} else {
				Destroy (gameObject);
			}
			
		}
	 
	}
}
