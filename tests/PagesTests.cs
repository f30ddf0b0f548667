/*
 * Drives the book's page flow on the test engine host. BuildBook assembles the kernel, the menu
 * canvas with one tile and one registered page prefab per name, the page loader with its turn
 * animation, and the store and popup objects, then subscribes to the static page streams to record
 * started pages, turns and paid-page views. Each fact advances simulated time with
 * EngineHost.RunFor or Step and checks the live page clones, the recorded events and the saved
 * last-seen page. Test subscriptions share one CompositeDisposable, and Dispose destroys every
 * root object so nothing carries into the next fact.
 */
using System.Collections.Generic;
using System.Linq;
using assetControl;
using boots;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each fact and disposes it afterwards, so watches and the objects
/// a fact builds belong to that fact alone.
/// </summary>
public class PagesTests : EngineTest
{
	/// <summary>The book part of the first scene: the kernel, the menu canvas with the page tiles, the page
	/// loader with its turn animation, the asset controller, the store and the popups.</summary>
	class Book
	{
		public SceneSelectScreen Select;
		public RotatePage Turn;
		public CanvasGroup Continue, Purchase;
		public Button ContinueButton;
		public readonly Dictionary<string, Button> Tiles = new Dictionary<string, Button>();
		/// <summary>
		/// Page names in pageStart order, read from the view model's ViewingPage when the event
		/// fires, so a page that starts twice appears twice.
		/// </summary>
		public readonly List<string> Started = new List<string>();
		public int Turns, PaidViews;
		/// <summary>
		/// Time.time of the latest pageStart; the auto-play fact measures its waits from it.
		/// </summary>
		public float StartedAt;
		/// <summary>
		/// Only usable after BuildBook has set Select.
		/// </summary>
		public SceneSelectScreenViewModel Pages { get { return Select.SceneSelectScreen; } }
	}

	readonly CompositeDisposable watches = new CompositeDisposable();

	/// <summary>Ends the scene as an unload would, so that what the scripts tied to their objects
	/// (subscriptions to the static page streams) ends with them before the engine resets.</summary>
	public override void Dispose()
	{
		// The fact's recorders are ended first; the scripts' own subscriptions end with the
		// objects destroyed below.
		watches.Dispose();
		// Only roots are destroyed, since destroying a root takes its children with it; Unity's
		// overloaded != skips an entry already destroyed earlier in the loop.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
			if (go != null && go.transform.parent == null) Object.DestroyImmediate(go);
		base.Dispose();
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	static CanvasGroup Popup(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		// The RectTransform makes the popup a UI object; the facts read the CanvasGroup's alpha to
		// tell whether a popup is showing.
		go.AddComponent<RectTransform>();
		return go.AddComponent<CanvasGroup>();
	}

	/// <summary>A page prefab under Resources "Pages/name", with its art and its narration (3 s in English).</summary>
	static void PagePrefab(string name)
	{
		GameObject page = new GameObject(name);
		// The template stays inactive, so its scripts do not run while it only serves as the
		// source for clones.
		page.SetActive(false);
		new GameObject("Art").transform.SetParent(page.transform);
		GameObject narration = new GameObject("Narration");
		narration.transform.SetParent(page.transform);
		narration.AddComponent<AudioSource>();
		PlaySoundOnPageStart sound = narration.AddComponent<PlaySoundOnPageStart>();
		sound.soundType = SoundType.Narration;
		// 3 * 44100 samples, one channel, at 44100 Hz gives exactly 3 s; the auto-play fact
		// expects narrationLength to report 3.
		sound.EnglishClip = AudioClip.Create(name + "-en", 3 * 44100, 1, 44100, false);
		EngineHost.RegisterAsset("Pages/" + name, page);
	}

	/// <summary>Tiles are "Name" or "Name:flags", flags from i (ignored on page turn), g (game), p (paid).</summary>
	Book BuildBook(bool autoPlay, params string[] tiles)
	{
		// Both URLs point at the loopback host, so the book makes no outside requests during a
		// fact.
		PackageSettings.Instance.bundleServerUrl = "http://127.0.0.1:9/";
		PackageSettings.Instance.connectionCheckUrl = "http://127.0.0.1:9/";
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		var b = new Book();
		GameObject kernel = new GameObject("uFrameKernel");
		kernel.AddComponent<uFrameKernel>();
		Child<MenuGraphLoader>(kernel, "MenuGraphLoader");

		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<GraphicRaycaster>();
		canvas.AddComponent<UIRootView>();
		// The name is the one the back-key fact passes to showMenu.
		Child<MenuScreenView>(canvas, "MainButtons")._Name = "MainButtons";
		TransitonTiles tileList = Child<TransitonTiles>(canvas, "Tiles");
		foreach (string spec in tiles)
		{
			// "Bonus:i" gives parts ["Bonus", "i"] and flags "i"; "Title" has no colon, so flags
			// is empty and all three flags below are false. Flag order does not matter because
			// each is found with Contains.
			string[] parts = spec.Split(':');
			string flags = parts.Length > 1 ? parts[1] : "";
			GameObject tile = new GameObject(parts[0] + "Tile");
			tile.transform.SetParent(tileList.transform);
			tile.AddComponent<Image>().sprite = Resources.Load<Sprite>("Thumbs/" + parts[0]);
			// Keyed by page name, so a repeated name replaces the earlier tile's button.
			b.Tiles[parts[0]] = tile.AddComponent<Button>();
			TransitionTilesView view = tile.AddComponent<TransitionTilesView>();
			view._IgnoreOnPageTurn = flags.Contains("i");
			view._IsGame = flags.Contains("g");
			view._IsForPurchase = flags.Contains("p");
			// Each tile gets a prefab of the same name, so every tile's page can be loaded.
			PagePrefab(parts[0]);
		}
		tileList.FindTiles();
		b.Select = Child<SceneSelectScreen>(canvas, "SceneSelectScreen");
		// The same identifier is given to the PageLoader below.
		b.Select._Identifier = b.Select._Name = "SceneSelectScreen";
		b.Select._PrefabFolderName = "Pages/";
		b.Select._AutoPlayOn = autoPlay;
		b.Select.tileList = tileList;

		GameObject book = new GameObject("Book");
		// The book stays inactive until every field is wired, so its components only wake when
		// SetActive(true) runs with all references set.
		book.SetActive(false);
		PageLoader loader = book.AddComponent<PageLoader>();
		loader._Identifier = "SceneSelectScreen";
		loader.buttonBar = new List<GameObject>();
		GameObject turn = new GameObject("PageTurn");
		// Starts hidden; the forward-turn fact expects it active only while a turn is under way.
		turn.SetActive(false);
		b.Turn = turn.AddComponent<RotatePage>();
		loader.pageTurnAnim = b.Turn;
		book.AddComponent<AssetController>().tiles = tileList;
		book.AddComponent<InAppPurchaseHandler>();
		PopUpManager popups = book.AddComponent<PopUpManager>();
		// The chained assignment gives the popup manager and the Book the same CanvasGroup.
		popups.purchasePopUp = b.Purchase = Popup(canvas, "PurchasePopUp");
		popups.successfulPurchasePopUp = Popup(canvas, "SuccessPopUp");
		popups.transparencyPopUp = Popup(canvas, "TransparencyPopUp");
		popups.continueScreen = b.Continue = Popup(canvas, "ContinueScreen");
		popups.mainMenu = canvas.GetComponent<GraphicRaycaster>();
		popups.popUpMenuBlocker = new GameObject("PopUpBlocker");
		// The continue screen's button closes it and starts the page it opened on.
		b.ContinueButton = Child<Button>(b.Continue.gameObject, "ContinueButton");
		// Listeners run in the order added: the continue screen hides first, then the page start
		// events are raised.
		b.ContinueButton.onClick.AddListener(popups.HideContinue);
		b.ContinueButton.onClick.AddListener(popups.PageStartEvents);
		book.SetActive(true);

		// Reads ViewingPage at event time rather than from the event payload.
		PageEvents.instance.pageStart.Subscribe(_ => { b.Started.Add(b.Pages.ViewingPage); b.StartedAt = Time.time; }).AddTo(watches);
		PageEvents.instance.pageTurn.Subscribe(_ => b.Turns++).AddTo(watches);
		PageEvents.instance.viewingPaidPage.Subscribe(_ => b.PaidViews++).AddTo(watches);
		return b;
	}

	/// <summary>
	/// Instantiate names clones "name(Clone)" and GameObject.Find sees only active objects, so the
	/// inactive template never counts as shown.
	/// </summary>
	static bool Shown(string page) { return GameObject.Find(page + "(Clone)") != null; }

	[Fact]
	public void AfterGameReadyTheLastSeenPageOpensAndStarts()
	{
		// A saved last-seen page should make the book reopen there, behind the continue screen,
		// instead of on Title.
		PlayerPrefs.SetString("SceneSelect-LastSeen", "Page2");
		Book b = BuildBook(false, "Title", "Page1", "Page2");
		EngineHost.RunFor(3f);

		Assert.True(Shown("Page2"));
		Assert.False(Shown("Title"));
		Assert.Equal(1f, b.Continue.alpha);
		// Started holds only Page2 once the button is clicked.
		b.ContinueButton.onClick.Invoke();
		Assert.Equal(new[] { "Page2" }, b.Started);
		Assert.Equal("Page2", PlayerPrefs.GetString("SceneSelect-LastSeen"));
	}

	[Fact]
	public void ForwardTurnsThroughRotatePageSkippingIgnoredPagesAndTheBackKeyClosesTheMenuThenReturns()
	{
		PlayerPrefs.SetInt("HasShownTrans", 1);
		Book b = BuildBook(false, "Title", "Page1", "Bonus:i", "Page2");
		EngineHost.RunFor(3f);
		Assert.True(Shown("Title"));
		Assert.Equal(new[] { "Title" }, b.Started);
		// Marked to be destroyed by the next turn; the Step lets it settle before the turn begins.
		GameObject leftover = new GameObject("leftover", typeof(DestroyOnPageTurn));
		EngineHost.Step();

		b.Select.ExecuteForward();
		// Mid-turn the animation is active and the old page is still on screen.
		Assert.True(b.Turn.gameObject.activeSelf);
		Assert.True(Shown("Title"));
		EngineHost.RunFor(3f);
		Assert.True(leftover == null);
		Assert.Equal(1, b.Turns);
		Assert.False(b.Turn.gameObject.activeSelf);
		Assert.False(Shown("Title"));
		Assert.True(Shown("Page1"));

		// From Page1 the next turn lands on Page2, because Bonus is flagged to be ignored on page
		// turn.
		b.Select.ExecuteForward();
		EngineHost.RunFor(3f);
		Assert.True(Shown("Page2"));
		Assert.False(Shown("Bonus"));

		// The back key (Escape) first closes an open menu, then goes back a page.
		PageControlExtraFeatures extras = new GameObject("PageControls").AddComponent<PageControlExtraFeatures>();
		extras.source = extras.gameObject.AddComponent<AudioSource>();
		MenuEvents.instance.showMenu.OnNext("MainButtons");
		Assert.True(b.Pages.UIRoot.MenuOpen);
		PressBack();
		Assert.False(b.Pages.UIRoot.MenuOpen);
		Assert.Equal("Page2", b.Pages.ViewingPage);
		PressBack();
		EngineHost.RunFor(3f);
		Assert.Equal(2, b.Turns);
		Assert.True(Shown("Page1"));
		// The back turn starts Page1 again, so it appears twice.
		Assert.Equal(new[] { "Title", "Page1", "Page2", "Page1" }, b.Started);
		Assert.Equal("Page1", PlayerPrefs.GetString("SceneSelect-LastSeen"));
	}

	/// <summary>
	/// Down and up are held for separate frames, so the press is seen in one frame and released in
	/// the next.
	/// </summary>
	static void PressBack()
	{
		EngineHost.SetKey(KeyCode.Escape, true);
		EngineHost.Step();
		EngineHost.SetKey(KeyCode.Escape, false);
		EngineHost.Step();
	}

	[Fact]
	public void WithoutTheFullVersionAPaidPageRaisesViewingPaidPageAndIsNotSaved()
	{
		PlayerPrefs.SetInt("HasShownTrans", 1);
		Book b = BuildBook(false, "Title", "Page1", "Paid:p");
		EngineHost.RunFor(3f);
		// Sends to the paid page directly, as a button in the scene would.
		GoToPage button = new GameObject("ToPaid").AddComponent<GoToPage>();
		button.page = "Paid";

		button.Transfer();
		EngineHost.RunFor(3f);
		Assert.False(InAppPurchaseHandler.instance.HaveFullVersion);
		Assert.Equal(1, b.PaidViews);
		// The locked page never starts, and the last-seen page is not moved to it.
		Assert.Equal(new[] { "Title" }, b.Started);
		Assert.Equal("Title", PlayerPrefs.GetString("SceneSelect-LastSeen"));
		// Two seconds on, the locked page asks for the purchase.
		EngineHost.RunFor(2f);
		Assert.Equal(1f, b.Purchase.alpha);
	}

	[Fact]
	public void AutoPlayTurnsAfterNarrationPlusFourAndAHalfSecondsButNotOnGamePages()
	{
		PlayerPrefs.SetInt("HasShownTrans", 1);
		// Reset to 0 before the book loads, so the 3 s read later comes from Title's narration and
		// not from an earlier fact.
		LanguageEvents.instance.narrationLength.OnNext(0f);
		Book b = BuildBook(true, "Title", "Game:g", "Page2");
		float length = 0f;
		LanguageEvents.instance.narrationLength.Subscribe(l => length = l).AddTo(watches);
		EngineHost.RunFor(2.5f);
		Assert.Equal(3f, length);
		Assert.Equal(new[] { "Title" }, b.Started);

		// Turning is due 3 s of narration plus 4.5 s = 7.5 s after Title started, so at 7.3 s it
		// has not turned and by 7.7 s it has.
		EngineHost.RunFor(b.StartedAt + 7.3f - Time.time);
		Assert.Equal("Title", b.Pages.ViewingPage);
		EngineHost.RunFor(0.4f);
		Assert.Equal("Game", b.Pages.ViewingPage);
		EngineHost.RunFor(3f);
		Assert.Equal(new[] { "Title", "Game" }, b.Started);

		// Twenty seconds on the page flagged g brings no auto turn.
		EngineHost.RunFor(20f);
		Assert.Equal("Game", b.Pages.ViewingPage);
		Assert.True(Shown("Game"));
	}

	[Fact]
	public void ClickingAPageTileGoesToItsPage()
	{
		PlayerPrefs.SetInt("HasShownTrans", 1);
		Book b = BuildBook(false, "Title", "Page1", "Page2", "Page3");
		// A tile with no hidden page, marked "NULL", still opens its own page.
		b.Tiles["Page3"].GetComponent<TransitionTilesView>()._NonVisiblePage = "NULL";
		EngineHost.RunFor(3f);

		b.Tiles["Page3"].onClick.Invoke();
		// ViewingPage changes at the click, before the page has loaded.
		Assert.Equal("Page3", b.Pages.ViewingPage);
		EngineHost.RunFor(3f);
		Assert.True(Shown("Page3"));
		Assert.False(Shown("Title"));
		Assert.Equal(new[] { "Title", "Page3" }, b.Started);
	}

	[Fact]
	public void BundlePageLoaderLoadsARegisteredSceneAndRaisesThePageEvents()
	{
		GameObject kernel = new GameObject("uFrameKernel");
		kernel.AddComponent<uFrameKernel>();
		Child<MenuGraphLoader>(kernel, "MenuGraphLoader");
		GameObject canvas = new GameObject("Canvas");
		canvas.AddComponent<UIRootView>();
		SceneSelectScreen select = Child<SceneSelectScreen>(canvas, "SceneSelectScreen");
		select._Name = "SceneSelectScreen";
		select.tileList = Child<TransitonTiles>(canvas, "Tiles");
		// Loading the "Forest" scene runs this factory, which puts ForestPage into that scene.
		EngineHost.RegisterScene("Forest", () => new GameObject("ForestPage").AddComponent<BoxCollider2D>());
		BundlePageLoader loader = new GameObject("Loader").AddComponent<BundlePageLoader>();
		loader.scene = select;
		loader.sceneList.Add("Forest");
		int started = 0, startEvents = 0;
		PageEvents.instance.pageStart.Subscribe(_ => started++).AddTo(watches);
		Events.EventDelegate<PageStartEvent> onStart = e => startEvents++;
		// The same start is watched on both the PageEvents stream and the Events bus; the listener
		// is removed before the asserts so later events cannot change the count.
		Events.instance.AddListener(onStart);

		EngineHost.RunFor(0.5f);
		Events.instance.RemoveListener(onStart);
		GameObject page = GameObject.Find("ForestPage");
		Assert.NotNull(page);
		// The page lives in its own scene while "Main" stays the loaded level and the canvas
		// survives, so the scene was added to the running one.
		Assert.Equal("Forest", page.scene.name);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Canvas"));
		Assert.Equal(1, started);
		Assert.Equal(1, startEvents);
		Assert.True(select.SceneSelectScreen.CanTurnPages);
	}
}
