/*
 * Clicking a shape button reports it to the manager and plays its ButtonExpand effect.
 */
using UnityEngine;
using GameBasics;
namespace CleanRouteGame
{
	public class ShapeButton : MonoBehaviour
	{
		public string id;

		void OnMouseDown() 
		{
			CleanRouteGameManager.instance.ShapeButtonPressed(this);
			GetComponent<ButtonExpand>().Play();
		}
	}

	public class ShapeButtonPressedEvent : GameEvent
	{
		public string id;
	}
}
