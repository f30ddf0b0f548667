/*
 * Enables a 2D box collider whenever a menu is shown, with or without a message, and disables it
 * when the menu is hidden; the collider starts off once Start runs.
 */
using System;
using UniRx;
using UnityEngine;
using Random=UnityEngine.Random;
using uFrame.MVVM.Bindings;
using Object = UnityEngine.Object;


public class MenuBlocker : MonoBehaviour {
	
	private BoxCollider2D box;
	// Use this for initialization
	void Start () 
	{
		MenuEvents.instance.showMenu.Subscribe((val) =>
			{
				Activate();
			}).DisposeWith(gameObject);

		MenuEvents.instance.showMenuWithMessage.Subscribe((val) =>
			{
				Activate();
			}).DisposeWith(gameObject);

		MenuEvents.instance.hideMenu.Subscribe((val) =>
		{
			Deactivate();
		}).DisposeWith(gameObject);
		box = GetComponent<BoxCollider2D>();
		box.enabled = false;

		Debug.Log("start getting called");
	}
	
	void Activate()
	{
		Debug.Log("getting called");
		box.enabled = true;
	}
	
	void Deactivate()
	{
		Debug.Log("de getting called");
		box.enabled = false;
	}
}
