/*
 * Inspector-editable record that ties a choice type to its object, element and icon.
 */
using UnityEngine;

namespace focusGame
{
	[System.Serializable]
	public class ChoiceGroups
	{
		public ChoiceTypes cType;
		public GameObject aeObj;
		public Element animType;
		public GameObject icon;
	}
}
