/*
 * Button handlers that close the continue or purchase-success pop-ups, then restart the page or
 * return to title.
 */
using UnityEngine;
using System;
using UniRx;
using uFrame.MVVM.Bindings;

public class OkayButton : MonoBehaviour {

	bool menuOpen;
	
	void OnEnable()
	{
		global::MenuEvents.instance.menuOpenState.Subscribe(v => menuOpen = v).DisposeWith(gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}

	public void ContinueClose()
	{
		PopUpManager.instance.HideContinue();
	}
	public void OnButtonPress()
	{
		
		PopUpManager.instance.HideSuccessfulPurchasePopUp();
		if(!PopUpManager.instance.MenuOpen)
		{
			// Page start goes out on both the Events bus and the PageEvents stream.
			Events.instance.Raise(new PageStartEvent());
			PageEvents.instance.pageStart.OnNext(new Unit());
		}

	}
	public void TransToTitle()
	{
		PopUpManager.instance.HideContinue();
		PageEvents.instance.transToTitle.OnNext(new Unit());
	}
}
