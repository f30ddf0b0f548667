/*
 * Registers with the sibling WhenOutside and, when the object leaves the area, sets the sibling
 * MoveConstant's moveVector to zero.
 */
using UnityEngine;

namespace GameBasics
{
	public class SetMoveConstantToZeroWhenOutside : MonoBehaviour, WentOutsideBehaviour
	{
		MoveConstant moveConstant; 
		WhenOutside whenOutside; 

		void Awake ()
		{
			whenOutside = GetComponent<WhenOutside>();
			whenOutside.behaviours.Add(this); 
			moveConstant = GetComponent<MoveConstant>();			
		}
	 
	
		public void OnWentOutside ()
		{
			moveConstant.moveVector = new Vector3( 0, 0, 0 ); 
		}
	 
	}
}
