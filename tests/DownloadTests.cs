/*
 * Drives the page-download flow end to end against a local HTTP server. Each test points the
 * shared PackageSettings at that server, or at a port with no server behind it, builds a scene
 * with BuildBook or with a bare AssetController, and advances the engine clock with
 * EngineHost.RunFor. It then checks server hit counts, download progress, the isDLed player pref
 * and which page clones exist. The constructor saves every setting it overwrites; Dispose destroys
 * all root objects and the server, then restores those settings. Serve must run before BuildBook,
 * because the build reads the URLs Serve writes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using assetControl;
using boots;
using Soomla.Store;
using MyAssets = Soomla.Store.MyAssets.MyAssets;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DownloadTests : EngineTest
{
	/// <summary>
	/// PackageSettings.Instance is shared by every test, so each field this class writes is copied
	/// first and put back in Dispose.
	/// </summary>
	readonly PackageSettings settings = PackageSettings.Instance;
	readonly string[] saved;
	readonly List<string> savedPackages;
	LoopbackServer server;

	public DownloadTests()
	{
		// Dispose restores these by index: 0 is urlExtention, 1 is bundleServerUrl, 2 is
		// connectionCheckUrl.
		saved = new[] { settings.urlExtention, settings.bundleServerUrl, settings.connectionCheckUrl };
		// Only the reference is kept; the next line assigns a new list instead of editing this
		// one, so restoring the reference is enough.
		savedPackages = settings.packagesToDownload;
		// Serve puts every bundle path under "pages/", matching this value.
		settings.urlExtention = "pages";
		settings.packagesToDownload = new List<string> { "P1", "P2" };
	}

	public override void Dispose()
	{
		// Only root objects are destroyed here, because DestroyImmediate on a root also removes
		// its children; the null check skips objects already gone.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
			if (go != null && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
		base.Dispose();
		// server is set only by Serve(true), so it stays null after an offline test.
		if (server != null) server.Dispose();
		settings.urlExtention = saved[0]; settings.bundleServerUrl = saved[1]; settings.connectionCheckUrl = saved[2];
		settings.packagesToDownload = savedPackages;
	}

	/// <summary>The bundle server holds the manifest (named for the platform) and the two page bundles; the host
	/// registered each bundle's page under the bundle's name.</summary>
	void Serve(bool online, bool withP2 = true)
	{
		// When offline, the URL keeps a FreePort port with no LoopbackServer behind it, so both
		// the connection check and the bundle requests get no answer.
		string url = "http://127.0.0.1:" + LoopbackServer.FreePort() + "/";
		if (online)
		{
			server = new LoopbackServer();
			// The manifest's key ends in the platform name, and each line pairs a bundle path with
			// a value. With withP2 false, the second listed bundle stays unserved, which the
			// failed-download test relies on.
			server.Put("pages/Linux", "page/p1 0123456789abcdef0123456789abcdef\npage/p2 fedcba9876543210fedcba9876543210\n");
			server.Put("pages/page/p1", "bundle P1");
			if (withP2) server.Put("pages/page/p2", "bundle P2");
			// connectionCheckUrl below points at this path; its body "ok" is the online answer.
			server.Put("online", "ok");
			url = server.Url;
		}
		settings.bundleServerUrl = url;
		settings.connectionCheckUrl = url + "online";
		// Runs online and offline alike; P1 is registered as "page/p1/P1", and P2 as "page/p2/P2".
		foreach (string page in settings.packagesToDownload)
			EngineHost.RegisterAsset("page/" + page.ToLower() + "/" + page, new GameObject(page));
	}

	/// <summary>
	/// Makes a named child of parent and returns the component added to it.
	/// </summary>
	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	/// <summary>The download info page: its three panels, the offline notice, the progress bar, and the
	/// button that goes on to the first downloaded page.</summary>
	static void LoadingInfoPage()
	{
		// The template stays inactive, so its components don't start on it; the tests look for the
		// "(Clone)" copy instead.
		GameObject page = new GameObject("LoadingInfoPage");
		page.SetActive(false);
		PostLoadPage post = page.AddComponent<PostLoadPage>();
		post.validate = new GameObject("Validate");
		post.donwload = new GameObject("Download");
		post.clear = new GameObject("Clear");
		post.wifiText = new GameObject("NoWifi");
		foreach (GameObject go in new[] { post.validate, post.donwload, post.clear, post.wifiText }) go.transform.SetParent(page.transform);
		// NoWifi starts hidden; the offline test expects the page to turn it on.
		post.wifiText.SetActive(false);
		post.progress = Child<Slider>(page, "Progress");
		post.gotoP = Child<GoToPage>(page, "GoOn");
		// The first test expects P1 to be shown at the end, reached through this button.
		post.gotoP.page = "P1";
		EngineHost.RegisterAsset("Pages/LoadingInfoPage", page);
	}

	static CanvasGroup Popup(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.AddComponent<RectTransform>();
		return go.AddComponent<CanvasGroup>();
	}

	/// <summary>The first scene: page tiles Title (in the app), P1 and P2 (downloaded), the page loader, the asset
	/// controller with P1 and P2 in its load order, the store and the popups. Title opens; then the player buys the
	/// full version through the store and goes to P2: a full-version player's first load shows the download page,
	/// whose button goes on to P1.</summary>
	AssetController BuildBook()
	{
		// The download page and Title are registered before the scene that asks for them exists.
		LoadingInfoPage();
		EngineHost.RegisterAsset("Pages/Title", new GameObject("Title"));
		GameObject kernel = new GameObject("uFrameKernel");
		kernel.AddComponent<uFrameKernel>();
		Child<MenuGraphLoader>(kernel, "MenuGraphLoader");
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		canvas.AddComponent<UIRootView>();
		Child<MenuScreenView>(canvas, "MainButtons")._Name = "MainButtons";
		TransitonTiles tiles = Child<TransitonTiles>(canvas, "Tiles");
		foreach (string name in new[] { "Title", "P1", "P2" })
		{
			GameObject tile = new GameObject(name + "Tile");
			tile.transform.SetParent(tiles.transform);
			tile.AddComponent<Image>().sprite = Resources.Load<Sprite>("Thumbs/" + name);
			tile.AddComponent<Button>();
			tile.AddComponent<TransitionTilesView>();
		}
		tiles.FindTiles();
		SceneSelectScreen select = Child<SceneSelectScreen>(canvas, "SceneSelectScreen");
		// PageLoader gets the same _Identifier below, so ViewBase.SetupView looks both views up in
		// the container under one key.
		select._Identifier = select._Name = "SceneSelectScreen";
		select._PrefabFolderName = "Pages/";
		select.tileList = tiles;

		GameObject book = new GameObject("Book");
		// Book stays inactive until every field below is set, so its components start with all
		// their references in place.
		book.SetActive(false);
		PageLoader loader = book.AddComponent<PageLoader>();
		loader._Identifier = "SceneSelectScreen";
		loader.buttonBar = new List<GameObject>();
		loader.pageTurnAnim = Child<RotatePage>(book, "PageTurn");
		loader.pageTurnAnim.gameObject.SetActive(false);
		AssetController assets = book.AddComponent<AssetController>();
		assets.tiles = tiles;
		assets.pageLoadOrder = new List<string> { "P1", "P2" };
		book.AddComponent<InAppPurchaseHandler>();
		PopUpManager popups = book.AddComponent<PopUpManager>();
		popups.purchasePopUp = Popup(canvas, "PurchasePopUp");
		popups.successfulPurchasePopUp = Popup(canvas, "SuccessPopUp");
		popups.transparencyPopUp = Popup(canvas, "TransparencyPopUp");
		popups.continueScreen = Popup(canvas, "ContinueScreen");
		popups.mainMenu = canvas.GetComponent<GraphicRaycaster>();
		popups.popUpMenuBlocker = new GameObject("PopUpBlocker");
		book.SetActive(true);
		// ViewBase binds only after uFrameKernel.WhenLoaded fires, so these two seconds let the
		// kernel load before the purchase.
		EngineHost.RunFor(2f);
		// BuyItem followed by the store's test completion makes this player a full-version one
		// before P2 is asked for.
		StoreInventory.BuyItem(MyAssets.UPGRADE_FULL_VERSION_ITEM_ID);
		SoomlaStore.TestCompletePurchase(MyAssets.UPGRADE_FULL_VERSION_ITEM_ID);
		// This is the first load for a full-version player, so the tests expect the download page
		// rather than P2.
		GoToPage.gotoPage.OnNext("P2");
		return assets;
	}

	/// <summary>
	/// Loaded pages are instantiated copies, found by Unity's "(Clone)" suffix on the name.
	/// </summary>
	static bool Shown(string page) { return GameObject.Find(page + "(Clone)") != null; }

	[Fact]
	public void TheDownloadFetchesBothBundlesThenAPageComesFromTheCache()
	{
		Serve(true);
		AssetController assets = BuildBook();
		float progress = 0f;
		// Only the highest value seen is kept, so a later, lower report can't hide that 1 was
		// reached.
		assets.downloadProgress.Subscribe(f => progress = Mathf.Max(progress, f));
		EngineHost.RunFor(6f);

		// Exactly one request per bundle: nothing is fetched twice during the download.
		Assert.Equal(1, server.Hits("pages/page/p1"));
		Assert.Equal(1, server.Hits("pages/page/p2"));
		Assert.Equal(1f, progress);
		// isDLed set to 1 marks the download as complete.
		Assert.Equal(1, PlayerPrefs.GetInt("isDLed"));
		Assert.True(Shown("P1"));
		Assert.False(Shown("LoadingInfoPage"));
	}

	[Fact]
	public void WithTheServerUnreachableTheOfflineNoticeShowsAndTheDownloadIsNotDone()
	{
		Serve(false);
		BuildBook();
		EngineHost.RunFor(8f);

		GameObject info = GameObject.Find("LoadingInfoPage(Clone)");
		Assert.NotNull(info);
		// Offline, both the notice and the Download panel stay visible.
		Assert.True(info.transform.Find("NoWifi").gameObject.activeSelf);
		Assert.True(info.transform.Find("Download").gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("isDLed"));
		Assert.False(Shown("P1"));
	}

	[Fact]
	public void AFailedBundleDownloadIsNotDoneAndGivesTheNavigationBack()
	{
		// P2 is not served, yet the request for it is still made once.
		Serve(true, false);
		BuildBook();
		bool navigation = false;
		// navButtonState is static; the last value published before the checks must be true.
		PostLoadPage.navButtonState.Subscribe(b => navigation = b);
		EngineHost.RunFor(6f);

		Assert.Equal(1, server.Hits("pages/page/p2"));
		Assert.True(navigation);
		Assert.Equal(0, PlayerPrefs.GetInt("isDLed"));
		Assert.True(Shown("LoadingInfoPage"));
	}

	[Fact]
	public void BundlesAlreadyCachedAreNotFetchedAgain()
	{
		Serve(true);
		bool first = false, second = false, valid = false;
		// A bare AssetController without the book isolates the caching behaviour.
		GameObject scene = new GameObject("Pages");
		AssetController assets = scene.AddComponent<AssetController>();
		assets.pageLoadOrder = new List<string> { "P1", "P2" };
		assets.LoadQueue(() => first = true);
		EngineHost.RunFor(2f);
		Assert.True(first);
		UnityEngine.Object.Destroy(scene);

		// The next session: a new controller, the same cache.
		EngineHost.Step();
		// The Step above lets the deferred Destroy of the first scene take effect before a second
		// controller exists.
		assets = new GameObject("Pages").AddComponent<AssetController>();
		assets.pageLoadOrder = new List<string> { "P1", "P2" };
		// ValidateDownloads runs as a coroutine and reports through the callback; it is expected
		// to report true for the two cached bundles.
		assets.StartCoroutine(assets.ValidateDownloads(b => valid = b));
		assets.LoadQueue(() => second = true);
		EngineHost.RunFor(2f);

		Assert.True(valid);
		Assert.True(second);
		// The counts are still one: the second session read the cache and made no new requests.
		Assert.Equal(1, server.Hits("pages/page/p1"));
		Assert.Equal(1, server.Hits("pages/page/p2"));
	}
}
