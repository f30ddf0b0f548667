using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CatlikeCoding.TextBox;
using dynprice;
using localizationtable;
using boots;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PurchaseTests : EngineTest
{
	// ProjectSettings keeps its loaded instance in a static: dropping it makes the next test load a fresh one.
	public override void Dispose() { Object.DestroyImmediate(ProjectSettings.Instance); base.Dispose(); }

	/// <summary>The popup canvas as the first scene has it: the purchase handler and PopUpManager with its four
	/// popups (each with a DisablePanel), the main menu's raycaster and the blocker.</summary>
	class Popups
	{
		public InAppPurchaseHandler Handler;
		public PopUpManager Manager;
		public CanvasGroup Purchase, Success, Transparency, Continue;
		public GraphicRaycaster MainMenu;
		public GameObject Blocker;
	}

	static CanvasGroup Popup(GameObject canvas, string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.transform.SetParent(canvas.transform);
		go.AddComponent<DisablePanel>();
		return go.AddComponent<CanvasGroup>();
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	/// <summary>fill adds what the popups hold (their buttons) before the canvas wakes, as the scene file has it.</summary>
	static Popups BuildPopups(Action<Popups> fill = null)
	{
		var p = new Popups();
		p.Handler = new GameObject("InAppPurchaseHandler").AddComponent<InAppPurchaseHandler>();
		GameObject canvas = new GameObject("PopUpCanvas");
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();
		p.Manager = canvas.AddComponent<PopUpManager>();
		p.Manager.purchasePopUp = p.Purchase = Popup(canvas, "PurchasePopUp");
		p.Manager.successfulPurchasePopUp = p.Success = Popup(canvas, "SuccessfulPurchasePopUp");
		p.Manager.transparencyPopUp = p.Transparency = Popup(canvas, "TransparencyPopUp");
		p.Manager.continueScreen = p.Continue = Popup(canvas, "ContinueScreen");
		p.Manager.mainMenu = p.MainMenu = new GameObject("MainMenu").AddComponent<GraphicRaycaster>();
		p.Manager.popUpMenuBlocker = p.Blocker = new GameObject("PopUpMenuBlocker");
		if (fill != null) fill(p);
		canvas.SetActive(true);
		EngineHost.Step();
		return p;
	}

	static Button PressButton<T>(Component popup, string name, Func<T, UnityEngine.Events.UnityAction> press) where T : Component
	{
		Button button = Child<Button>(popup, name);
		button.onClick.AddListener(press(button.gameObject.AddComponent<T>()));
		return button;
	}

	static bool Shown(CanvasGroup popup) { return popup.alpha == 1f && popup.interactable && popup.blocksRaycasts; }

	[Fact]
	public void TransparencyPopupShowsOnTheFirstLoadWithoutTheFullVersionAndItsOkayButtonClosesIt()
	{
		Button okay = null;
		Popups p = BuildPopups(q => okay = PressButton<TransparencyOkayButton>(q.Transparency, "Okay", b => b.OnButtonPress));
		Assert.False(okay.gameObject.activeSelf);
		int pageStarts = 0;
		IDisposable watch = PageEvents.instance.pageStart.Subscribe(_ => pageStarts++);

		// The page loader announces the first page is up.
		PageEvents.instance.hideUploading.OnNext(Unit.Default);
		Assert.True(Shown(p.Transparency));
		Assert.True(okay.gameObject.activeSelf);
		Assert.True(p.Blocker.activeSelf);
		Assert.False(p.MainMenu.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("HasShownTrans"));
		Assert.Equal(0, pageStarts);

		okay.onClick.Invoke();
		watch.Dispose();
		Assert.False(Shown(p.Transparency));
		Assert.False(okay.gameObject.activeSelf);
		Assert.False(p.Blocker.activeSelf);
		Assert.True(p.MainMenu.enabled);
		Assert.Equal(1, pageStarts);
	}

	/// <summary>Answers GET /app_price/{name} with a price, as the price server does.</summary>
	sealed class PriceServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		public readonly string Url;

		public PriceServer(string price)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/app_price/";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext c;
					try { c = listener.GetContext(); } catch (Exception) { return; }
					byte[] body = Encoding.UTF8.GetBytes(price);
					c.Response.StatusCode = c.Request.Url.AbsolutePath == "/app_price/book" ? 200 : 404;
					c.Response.OutputStream.Write(body, 0, body.Length);
					c.Response.Close();
				}
			}) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }
	}

	[Fact]
	public void PriceFromTheServerIsAppendedToThePriceTextsAndAppliedAgainAfterALanguageChange()
	{
		string saved = DynamicPriceLoader._getprice;
		using (PriceServer server = new PriceServer("2.49"))
		try
		{
			DynamicPriceLoader._getprice = server.Url;
			LanguageEvents.instance.usingLang.OnNext(Lang.English);
			GameObject tableObject = new GameObject("Localization");
			tableObject.SetActive(false);
			tableObject.AddComponent<LocalizationTable>().csv = new TextAsset("Key,English,Russian,Chinese\nfull,Full book:,Вся книга:,全书:\n");
			tableObject.SetActive(true);

			GameObject priceText = new GameObject("PriceText");
			TextBox box = priceText.AddComponent<TextBox>();
			priceText.AddComponent<CSVSimpleTextSwitch>().Key = "full";
			TextBoxController text = priceText.AddComponent<TextBoxController>();
			text.content = "Full book:";
			GameObject loaderObject = new GameObject("DynamicPriceLoader");
			loaderObject.SetActive(false);
			DynamicPriceLoader loader = loaderObject.AddComponent<DynamicPriceLoader>();
			loader.mySysName = "book";
			loader.tList = new System.Collections.Generic.List<TextBoxController> { text };
			loaderObject.SetActive(true);

			EngineHost.RunFor(0.5f);
			Assert.Equal("Full book: $2.49 USD", box.text);
			Assert.Equal(2.49f, ProjectSettings.Instance.purchasePrice);

			LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
			Assert.Equal("Вся книга:", box.text);
			EngineHost.RunFor(0.6f);
			Assert.EndsWith(" $2.49 USD", box.text);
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
		Assert.Equal(1, PlayerPrefs.GetInt("DoYouLoveUs"));
	}
}
