using System;
using System.Collections.Generic;
using assetControl;
using boots;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

// The book part of the first scene: the page tiles, the page-select screen, the page loader with its turn
// animation, the asset controller, the store and the popups. The pages ship with the app: the host
// registers each page prefab under Resources "Pages/<name>", and its thumbnail names the tile's page.
public static class Book
{
	public static readonly string[] PageNames = { "Title", "Page1", "Page2", "Page3" };
	public static SceneSelectScreen Select;
	public static Button TransparencyOkay, Continue;

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	static CanvasGroup Popup(GameObject canvas, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(canvas.transform);
		go.AddComponent<RectTransform>();
		return go.AddComponent<CanvasGroup>();
	}

	public static void Build(GameObject canvas)
	{
		// No bundle server runs beside the start: every page is inside the app, and the manifest request fails at once.
		PackageSettings.Instance.bundleServerUrl = "http://127.0.0.1:9/";
		PackageSettings.Instance.connectionCheckUrl = "http://127.0.0.1:9/";
		canvas.AddComponent<GraphicRaycaster>();
		TransitonTiles tiles = Child<TransitonTiles>(canvas, "PageTiles");
		foreach (string page in PageNames)
		{
			GameObject prefab = new GameObject(page);
			new GameObject("Art").transform.SetParent(prefab.transform);
			EngineHost.RegisterAsset("Pages/" + page, prefab);
			GameObject tile = new GameObject(page + "Tile");
			tile.transform.SetParent(tiles.transform);
			tile.AddComponent<Image>().sprite = Resources.Load<Sprite>("PageIcons/" + page);
			tile.AddComponent<Button>();
			tile.AddComponent<TransitionTilesView>()._IsForPurchase = page == "Page3";
		}
		tiles.FindTiles();
		// The code's own fallback, shown when a page can't be had yet.
		EngineHost.RegisterAsset("Pages/LoadingInfoPage", new GameObject("LoadingInfoPage"));
		Select = Child<SceneSelectScreen>(canvas, "SceneSelectScreen");
		Select._Identifier = Select._Name = "SceneSelectScreen";
		Select._PrefabFolderName = "Pages/";
		Select.tileList = tiles;

		GameObject book = new GameObject("Book");
		book.SetActive(false);
		PageLoader loader = book.AddComponent<PageLoader>();
		loader._Identifier = "SceneSelectScreen";
		loader.buttonBar = new List<GameObject>();
		GameObject turn = new GameObject("PageTurn");
		turn.SetActive(false);
		loader.pageTurnAnim = turn.AddComponent<RotatePage>();
		book.AddComponent<AssetController>().tiles = tiles;
		book.AddComponent<InAppPurchaseHandler>();
		PopUpManager popups = book.AddComponent<PopUpManager>();
		popups.purchasePopUp = Popup(canvas, "PurchasePopUp");
		popups.successfulPurchasePopUp = Popup(canvas, "SuccessfulPurchasePopUp");
		popups.transparencyPopUp = Popup(canvas, "TransparencyPopUp");
		popups.continueScreen = Popup(canvas, "ContinueScreen");
		popups.mainMenu = canvas.GetComponent<GraphicRaycaster>();
		popups.popUpMenuBlocker = new GameObject("PopUpMenuBlocker");
		// The notice's okay button closes it and starts the page.
		TransparencyOkay = Child<Button>(popups.transparencyPopUp.gameObject, "OkayButton");
		TransparencyOkay.onClick.AddListener(TransparencyOkay.gameObject.AddComponent<TransparencyOkayButton>().OnButtonPress);
		// The continue notice's button closes it and starts the page the book opened on.
		Continue = Child<Button>(popups.continueScreen.gameObject, "ContinueButton");
		Continue.onClick.AddListener(Continue.gameObject.AddComponent<OkayButton>().ContinueClose);
		Continue.onClick.AddListener(popups.PageStartEvents);
		book.SetActive(true);

		PageEvents.instance.pageStart.Subscribe(_ => Debug.Log("Book: page " + Select.SceneSelectScreen.ViewingPage + " started"));
		PageEvents.instance.pageTurn.Subscribe(_ => Debug.Log("Book: the page turned"));
		PageEvents.instance.viewingPaidPage.Subscribe(_ => Debug.Log("Book: " + Select.SceneSelectScreen.ViewingPage + " is locked until the full version is bought"));
	}
}
