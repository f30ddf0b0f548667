/*
 * Closes the purchase pop-up and, unless PopUpManager reports a menu open, sends the scene
 * selector to the Title page; Start only logs missing references.
 */
using UnityEngine;
using System;
using UniRx;
using uFrame.MVVM.Bindings;

public class NoThanksButton : MonoBehaviour {

	public boots.SceneSelectScreen sceneSelect;
	bool menuOpen;
	public CanvasGroup popUpToClose;
	UnityEngine.UI.Button button;
	
	void Awake()
	{
		button = GetComponent<UnityEngine.UI.Button>();
	}
	void OnEnable()
	{
	}
	
	// Use this for initialization
	void Start () {
		global::MenuEvents.instance.menuOpenState.Subscribe(v => menuOpen = v).DisposeWith(gameObject);
		if(!sceneSelect)
		{
			Debug.LogError("No Thanks Button needs Scene Select View");
		}
		if(!popUpToClose)
		{
			Debug.LogError ("No Thanks Button needs a pop up window to Close");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void OnButtonPress()
	{
		if(!PopUpManager.instance.MenuOpen)
		{
			sceneSelect.ExecuteGoToPage("Title");
		}

		// The pop-up is hidden in either case, after any page change.
		PopUpManager.instance.HidePurchasePopUp();

	}
	
	
	
}
