using UnityEngine;
using System;
using UniRx;
using uFrame.MVVM.Bindings;

public class TransparencyOkayButton : MonoBehaviour {


	
	bool menuOpen;
	void OnEnable()
	{
		global::MenuEvents.instance.menuOpenState.Subscribe(v => menuOpen = v).DisposeWith(gameObject);
	}
	// Update is called once per frame
	void Update () {
	
	}

	
	public void OnButtonPress()
	{
		PopUpManager.instance.HideTransparencyPopUp();
		// The page resumes through both event paths, but only when no menu is open after the
		// pop-up is hidden.
		if(!PopUpManager.instance.MenuOpen)
		{
			Events.instance.Raise(new PageStartEvent());
			PageEvents.instance.pageStart.OnNext(new Unit());
		}
	}
}
