/*
 * Tests the book's purchase flow on the EngineHost test engine. BuildBook assembles a first scene
 * with the kernel, the menu canvas and page tiles, the page loader, the in-app purchase handler
 * and PopUpManager with its popups. It then runs three seconds so start-up can finish. Each test
 * presses buttons or GUI controls, steps the engine and checks popup visibility, PlayerPrefs and
 * the events that the Book's subscriptions count. Those subscriptions live in watches, and Dispose
 * drops them along with the ProjectSettings instance so the next test starts clean. The last two
 * tests cover the server price loader and the rate button without a Book.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CatlikeCoding.TextBox;
using dynprice;
using assetControl;
using boots;
using localizationtable;
using Soomla.Store;
using Soomla.Store.MyAssets;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PurchaseTests : EngineTest
{
	/// <summary>
	/// Holds every subscription BuildBook makes on the shared PageEvents and Events instances;
	/// without disposing it, a finished test's Book would keep counting events from later tests.
	/// </summary>
	readonly CompositeDisposable watches = new CompositeDisposable();

	// ProjectSettings keeps its loaded instance in a static: dropping it makes the next test load a fresh one.
	public override void Dispose()
	{
		// Listeners are detached first, so none of this test's counters run during the rest of the
		// teardown.
		watches.Dispose();
		Object.DestroyImmediate(ProjectSettings.Instance);
		base.Dispose();
	}

	/// <summary>
	/// Makes a new GameObject named after the child, parents it under the given component's
	/// transform and returns the added component, so callers can keep configuring it in one
	/// expression.
	/// </summary>
	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	/// <summary>A popup of PopUpManager: a CanvasGroup whose DisablePanel switches its buttons off while hidden.</summary>
	static CanvasGroup Popup(GameObject canvas, string name)
	{
		CanvasGroup popup = Child<RectTransform>(canvas.transform, name).gameObject.AddComponent<CanvasGroup>();
		popup.gameObject.AddComponent<DisablePanel>();
		return popup;
	}

	/// <summary>
	/// The button's object is named after T and gets a T. The press function receives that T so the
	/// caller can fill its fields, and returns the handler that onClick will call.
	/// </summary>
	static Button PopupButton<T>(CanvasGroup popup, Func<T, UnityEngine.Events.UnityAction> press) where T : Component
	{
		Button button = Child<Button>(popup, typeof(T).Name);
		button.onClick.AddListener(press(button.gameObject.AddComponent<T>()));
		return button;
	}

	/// <summary>
	/// All three flags must be set: a popup that is faded in but still not interactive, or not
	/// blocking raycasts, counts as hidden.
	/// </summary>
	static bool Shown(CanvasGroup popup) { return popup.alpha == 1f && popup.interactable && popup.blocksRaycasts; }

	/// <summary>The first scene with a book of pages "Title", "Page1" and the paid "Paid": the kernel, the menu canvas
	/// with the page tiles and a buy button, the page loader, the store handler with its test GUI, and PopUpManager
	/// with its popups and their buttons. firstRun leaves the transparency notice unseen.</summary>
	class Book
	{
		public SceneSelectScreen Select;
		public CanvasGroup Purchase, Success, Transparency;
		public GraphicRaycaster MainMenu;
		public GameObject Blocker, BuyButton;
		public Button PaidTile, NoThanks, Okay, TransparencyOkay;
		public readonly List<string> Started = new List<string>();
		public int PaidViews, FullVersionEvents;
		/// <summary>
		/// Started records this name at each pageStart, so Started lists the pages in the order
		/// they actually began.
		/// </summary>
		public string Viewing { get { return Select.SceneSelectScreen.ViewingPage; } }
		/// <summary>
		/// Tests compare this sprite with TransitionTilesView.graySprite for a locked tile and
		/// frameSprite for an unlocked one.
		/// </summary>
		public Sprite PaidTileLock { get { return PaidTile.transform.Find("grayPanel").GetComponent<Image>().sprite; } }
	}

	Book BuildBook(bool firstRun = false)
	{
		// Both addresses point at the local machine, so no bundle download or connection check
		// reaches an outside server.
		PackageSettings.Instance.bundleServerUrl = "http://127.0.0.1:9/";
		PackageSettings.Instance.connectionCheckUrl = "http://127.0.0.1:9/";
		// Marks the transparency notice as already seen. With firstRun the key stays unset, the
		// popup shows on load, and the first test then expects it to be 1.
		if (!firstRun) PlayerPrefs.SetInt("HasShownTrans", 1);
		var b = new Book();
		GameObject kernel = new GameObject("uFrameKernel");
		kernel.AddComponent<uFrameKernel>();
		Child<MenuGraphLoader>(kernel.transform, "MenuGraphLoader");

		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		b.MainMenu = canvas.AddComponent<GraphicRaycaster>();
		canvas.AddComponent<UIRootView>();
		Child<MenuScreenView>(canvas.transform, "MainButtons")._Name = "MainButtons";
		b.BuyButton = Child<Button>(canvas.transform, "BuyFullVersion").gameObject;
		b.BuyButton.AddComponent<DisableButtonOnFullVersion>();
		// The web build's buy path: pressing this button makes the external call "purchaseApp", as
		// the unpaid-buy test checks.
		b.BuyButton.GetComponent<Button>().onClick.AddListener(b.BuyButton.AddComponent<FBBuy>().Buy);
		TransitonTiles tiles = Child<TransitonTiles>(canvas.transform, "Tiles");
		// Only the "Paid" tile is flagged for purchase. Each page is registered as "Pages/<name>",
		// which matches _PrefabFolderName below, and has an "Art" child.
		foreach (string name in new[] { "Title", "Page1", "Paid" })
		{
			Button tile = Child<Button>(tiles.transform, name + "Tile");
			tile.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("Thumbs/" + name);
			tile.gameObject.AddComponent<TransitionTilesView>()._IsForPurchase = name == "Paid";
			if (name == "Paid") b.PaidTile = tile;
			GameObject page = new GameObject(name);
			new GameObject("Art").transform.SetParent(page.transform);
			EngineHost.RegisterAsset("Pages/" + name, page);
		}
		// Called after all three tiles exist, so it sees every one of them.
		tiles.FindTiles();
		b.Select = Child<SceneSelectScreen>(canvas.transform, "SceneSelectScreen");
		b.Select._Identifier = b.Select._Name = "SceneSelectScreen";
		b.Select._PrefabFolderName = "Pages/";
		b.Select.tileList = tiles;

		GameObject book = new GameObject("Book");
		// The book stays inactive while its components are added and wired. Their Awake and
		// OnEnable run only at SetActive(true), when the fields are already set.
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
		popups.purchasePopUp = b.Purchase = Popup(canvas, "PurchasePopUp");
		popups.successfulPurchasePopUp = b.Success = Popup(canvas, "SuccessfulPurchasePopUp");
		popups.transparencyPopUp = b.Transparency = Popup(canvas, "TransparencyPopUp");
		popups.continueScreen = Popup(canvas, "ContinueScreen");
		popups.mainMenu = b.MainMenu;
		popups.popUpMenuBlocker = b.Blocker = new GameObject("PopUpMenuBlocker");
		// NoThanks needs the scene select and the popup it closes; the two-second test shows it
		// sends the reader back to Title.
		b.NoThanks = PopupButton<NoThanksButton>(b.Purchase, n => { n.sceneSelect = b.Select; n.popUpToClose = b.Purchase; return n.OnButtonPress; });
		b.Okay = PopupButton<OkayButton>(b.Success, o => o.OnButtonPress);
		b.TransparencyOkay = PopupButton<TransparencyOkayButton>(b.Transparency, o => o.OnButtonPress);
		book.SetActive(true);
		new GameObject("StoreTestGUI").AddComponent<MySoomlaTestGUI>();

		// Subscriptions are added after activation, so the counters start from zero at the end of
		// set-up.
		PageEvents.instance.pageStart.Subscribe(_ => b.Started.Add(b.Viewing)).AddTo(watches);
		PageEvents.instance.viewingPaidPage.Subscribe(_ => b.PaidViews++).AddTo(watches);
		Events.EventDelegate<FullVersionPurchasedEvent> bought = e => b.FullVersionEvents++;
		Events.instance.AddListener(bought);
		// Events has no disposable subscription, so removal is wrapped in a Disposable to go away
		// with the rest of watches.
		watches.Add(Disposable.Create(() => Events.instance.RemoveListener(bought)));
		// Three seconds is enough for start-up. In a normal run Title has started by then; with
		// firstRun nothing starts until the transparency popup is dismissed.
		EngineHost.RunFor(3f);
		return b;
	}

	[Fact]
	public void TransparencyPopupShowsOnTheFirstLoadWithoutTheFullVersionAndItsOkayButtonClosesIt()
	{
		Book b = BuildBook(firstRun: true);
		Assert.True(Shown(b.Transparency));
		Assert.True(b.TransparencyOkay.gameObject.activeInHierarchy);
		Assert.True(b.Blocker.activeSelf);
		Assert.False(b.MainMenu.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("HasShownTrans"));
		// No page starts while the transparency notice is up.
		Assert.Empty(b.Started);

		b.TransparencyOkay.onClick.Invoke();
		Assert.False(Shown(b.Transparency));
		Assert.False(b.TransparencyOkay.gameObject.activeInHierarchy);
		Assert.False(b.Blocker.activeSelf);
		Assert.True(b.MainMenu.enabled);
		Assert.Equal(new[] { "Title" }, b.Started);
	}

	[Fact]
	public void ABuyWithTheStoreAnsweringUnpaidLeavesPaidPagesLocked()
	{
		Book b = BuildBook();
		Assert.Equal(new[] { "Title" }, b.Started);
		Assert.Contains("Button: Buy Full Version", EngineHost.GUIDrawn);

		EngineHost.PressGUIButton("Buy Full Version");
		EngineHost.Step();
		// The purchase stays pending. The store never completes it, and the restore below finds
		// nothing either.
		Assert.Equal(new[] { MyAssets.UPGRADE_FULL_VERSION_ITEM_ID }, SoomlaStore.PendingPurchases);
		EngineHost.PressGUIButton("Restore Purchase");
		// The web build's buy button asks the page around it to take the payment; nobody answers.
		b.BuyButton.GetComponent<Button>().onClick.Invoke();
		Assert.Equal(new[] { "purchaseApp" }, EngineHost.ExternalCalls);
		EngineHost.RunFor(3f);
		Assert.False(InAppPurchaseHandler.instance.HaveFullVersion);
		Assert.Contains("Button: Buy Full Version", EngineHost.GUIDrawn);
		Assert.True(b.BuyButton.activeSelf);

		// While unpaid, opening the paid tile shows "Paid" and raises one paid view. It raises no
		// pageStart, and the last-seen page stays Title.
		b.PaidTile.onClick.Invoke();
		EngineHost.RunFor(3f);
		Assert.Equal("Paid", b.Viewing);
		Assert.Equal(1, b.PaidViews);
		Assert.Equal(new[] { "Title" }, b.Started);
		Assert.Same(TransitionTilesView.graySprite, b.PaidTileLock);
		Assert.Equal("Title", PlayerPrefs.GetString("SceneSelect-LastSeen"));
		Assert.Equal(0, PlayerPrefs.GetInt("HaveFullVersion"));
		Assert.Equal(0, b.FullVersionEvents);
	}

	[Fact]
	public void APurchaseCompletedByTheStoreUnlocksThePaidPages()
	{
		Book b = BuildBook();
		EngineHost.PressGUIButton("Buy Full Version");
		EngineHost.Step();

		// Completing the purchase immediately raises the full-version event, shows the success
		// popup, stores HaveFullVersion = 1, hides the buy button and unframes the lock.
		SoomlaStore.TestCompletePurchase(MyAssets.UPGRADE_FULL_VERSION_ITEM_ID);
		Assert.NotEqual(0, b.FullVersionEvents);
		Assert.True(Shown(b.Success));
		Assert.True(b.Blocker.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("HaveFullVersion"));
		Assert.False(b.BuyButton.activeSelf);
		Assert.Same(TransitionTilesView.frameSprite, b.PaidTileLock);
		EngineHost.Step();
		Assert.Equal(new[] { "Label: We have full version" }, EngineHost.GUIDrawn);

		b.Okay.onClick.Invoke();
		Assert.False(Shown(b.Success));
		Assert.False(b.Blocker.activeSelf);
		// The pages are already on the device, so no download info page comes first.
		PlayerPrefs.SetInt("isDLed", 1);
		b.PaidTile.onClick.Invoke();
		EngineHost.RunFor(3f);
		Assert.Equal("Paid", b.Viewing);
		// With the full version the paid page starts normally, so no paid-view event fires.
		Assert.Equal(0, b.PaidViews);
		Assert.Equal("Paid", b.Started[b.Started.Count - 1]);
		Assert.Equal("Paid", PlayerPrefs.GetString("SceneSelect-LastSeen"));
	}

	[Fact]
	public void APaidPageOpensThePurchasePopupAfterTwoSecondsAndNoThanksGoesBackToTitle()
	{
		Book b = BuildBook();
		b.PaidTile.onClick.Invoke();
		while (b.PaidViews == 0) EngineHost.Step();
		EngineHost.RunFor(1.9f);
		Assert.False(Shown(b.Purchase));
		Assert.False(b.NoThanks.gameObject.activeInHierarchy);
		EngineHost.RunFor(0.2f);
		Assert.True(Shown(b.Purchase));
		Assert.True(b.Blocker.activeSelf);

		b.NoThanks.onClick.Invoke();
		Assert.False(Shown(b.Purchase));
		EngineHost.RunFor(3f);
		Assert.Equal("Title", b.Viewing);
		// Title appears twice: once at load and once after No thanks, while the paid page's clone
		// is gone.
		Assert.Equal(new[] { "Title", "Title" }, b.Started);
		Assert.True(GameObject.Find("Title(Clone)") != null);
		Assert.Null(GameObject.Find("Paid(Clone)"));
	}

	[Fact]
	public void PriceFromTheServerIsAppendedToThePriceTextsAndAppliedAgainAfterALanguageChange()
	{
		// _getprice is static, so the finally block restores it for later tests.
		string saved = DynamicPriceLoader._getprice;
		using (LoopbackServer server = new LoopbackServer())
		try
		{
			// The loader requests prefix + mySysName, here server.Url + "app_price/book", which
			// answers "2.49".
			server.Put("app_price/book", "2.49");
			DynamicPriceLoader._getprice = server.Url + "app_price/";
			LanguageEvents.instance.usingLang.OnNext(Lang.English);
			GameObject tableObject = new GameObject("Localization");
			// The table stays inactive until its csv is assigned, so it reads the three languages
			// on activation.
			tableObject.SetActive(false);
			tableObject.AddComponent<LocalizationTable>().csv = new TextAsset("Key,English,Russian,Chinese\nfull,Full book:,Вся книга:,全书:\n");
			tableObject.SetActive(true);

			GameObject priceText = new GameObject("PriceText");
			TextBox box = priceText.AddComponent<TextBox>();
			priceText.AddComponent<CSVSimpleTextSwitch>().Key = "full";
			TextBoxController text = priceText.AddComponent<TextBoxController>();
			text.content = "Full book:";
			GameObject loaderObject = new GameObject("DynamicPriceLoader");
			// Like the table, the loader is configured before it wakes, so it already knows "book"
			// and its text boxes.
			loaderObject.SetActive(false);
			DynamicPriceLoader loader = loaderObject.AddComponent<DynamicPriceLoader>();
			loader.mySysName = "book";
			loader.tList = new System.Collections.Generic.List<TextBoxController> { text };
			loaderObject.SetActive(true);

			EngineHost.RunFor(0.5f);
			// The price is appended to the localized text as " $2.49 USD" and also stored as
			// purchasePrice.
			Assert.Equal("Full book: $2.49 USD", box.text);
			Assert.Equal(2.49f, ProjectSettings.Instance.purchasePrice);

			// Switching to Russian first replaces the text with the bare Russian entry. The price
			// is appended again within the next 0.6 s.
			LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
			Assert.Equal("Вся книга:", box.text);
			EngineHost.RunFor(0.6f);
			Assert.Equal("Вся книга: $2.49 USD", box.text);
		}
		finally { DynamicPriceLoader._getprice = saved; }
	}

	[Fact]
	public void RateButtonOpensTheStorePageAndRemembersTheRating()
	{
		ProjectSettings settings = ProjectSettings.Instance;
		settings.forAndroid = true;
		settings.gPackageID = "com.example.book";
		CommentDirect rate = new GameObject("Rate").AddComponent<CommentDirect>();
		EngineHost.Step();

		rate.OnButtonClick();
		Assert.Equal(new[] { "market://details?id=com.example.book" }, EngineHost.OpenedUrls);
		// The click also records that the reader rated the book, so DoYouLoveUs becomes 1.
		Assert.Equal(1, PlayerPrefs.GetInt("DoYouLoveUs"));
	}
}
