/*
 * Opens url when clicked or when Open is called. It opens rusUrl instead when forRussian is set
 * and the language last pushed by LanguageEvents is Russian. The subscription is tied to this
 * GameObject.
 */
using UnityEngine;
using System;
using UniRx;
using uFrame.MVVM.Bindings;
using boots;

public class OpenWebPage : MonoBehaviour {

	public string url;
	public bool forRussian;
	public string rusUrl;
	Lang lang;
	// Use this for initialization
	void Start () {


		LanguageEvents.instance.usingLang.Subscribe(l=>
		                                            {
			lang = l;
		}).DisposeWith(this.gameObject);

	}
	
	void  OnMouseDown () {
		string curUrl=url;
		if (forRussian && lang==Lang.Russian)
			curUrl = rusUrl;
		Application.OpenURL(curUrl);
	}

	public void Open()
	{
		OnMouseDown();
	}
	
}
