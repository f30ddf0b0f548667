/*
 * A click on this object's collider sends its choice to the manager's SelectInput.
 */
using UnityEngine;

namespace focusGame
{
	public class DoOnMouseDown : MonoBehaviour 
	{
		public ChoiceTypes choice;
		public FocusPocusManager manager;
		

		void OnMouseDown()
		{
			manager.SelectInput(choice);
		}
	}
}
