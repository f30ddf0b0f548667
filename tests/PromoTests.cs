/*
 * Covers the promo catalogue, the promo browser, the store link, sharing and analytics against
 * in-process fakes. A LoopbackServer serves the JSON catalogue and a generated PNG cover per
 * title, and the facts step the engine until downloads, caches and UI settle. Png and Chunk build
 * real PNG bytes in memory, so the image paths decode actual files. StartServer points
 * CrossConnect.promoServer at the loopback server; Dispose stops the server, sets that static back
 * to a fixed address and, when the purchase handler was used, drops the static ProjectSettings
 * instance. StepUntil is the shared wait: it steps frames with a short sleep and fails the fact if
 * its condition never holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using analytics;
using boots;
using GameAnalyticsSDK;
using king;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PromoTests : EngineTest
{
	/// <summary>
	/// Stays null in facts that never call StartServer.
	/// </summary>
	LoopbackServer server;
	bool purchaseHandlerUsed;

	public override void Dispose()
	{
		if (server != null) server.Dispose();
		// ProjectSettings keeps its loaded instance in a static: dropping it makes the next test load a fresh one.
		if (purchaseHandlerUsed) UnityEngine.Object.DestroyImmediate(ProjectSettings.Instance);
		CrossConnect.promoServer = "https://promo-server.example/";
		base.Dispose();
	}

	// Three other titles and this app's own entry ("robin"), as the promo server lists them.
	const string PromoJson = @"[
		{""_id"": ""1"", ""sys_name"": ""tale_a"", ""title"": ""Tale A"", ""ruTitle"": ""Сказка А"", ""desc"": ""Text A."", ""ruDesc"": ""Текст А."",
		 ""urlGplay"": ""https://play.example/a"", ""urlItunes"": ""https://itunes.example/a"", ""tags"": ""Courage,Wit"", ""kingdom"": ""GreatFeats"", ""imgVer"": 2, ""use"": true},
		{""_id"": ""2"", ""sys_name"": ""tale_b"", ""title"": ""Tale B"", ""ruTitle"": ""Сказка Б"", ""desc"": ""Text B."", ""ruDesc"": ""Текст Б."",
		 ""urlGplay"": ""https://play.example/b"", ""tags"": ""Friendship"", ""kingdom"": ""Heart"", ""imgVer"": 1, ""use"": true},
		{""_id"": ""3"", ""sys_name"": ""tale_c"", ""title"": ""Tale C"", ""ruTitle"": ""Сказка В"", ""desc"": ""Text C."", ""ruDesc"": ""Текст В."",
		 ""urlGplay"": ""https://play.example/c"", ""tags"": ""Kindness"", ""kingdom"": ""Heart"", ""imgVer"": 1, ""use"": true},
		{""_id"": ""4"", ""sys_name"": ""robin"", ""title"": ""Tale D"", ""ruTitle"": ""Сказка Г"", ""desc"": ""Text D."", ""ruDesc"": ""Текст Г."",
		 ""urlItunes"": ""https://itunes.example/robin"", ""urlFacebook"": ""https://facebook.example/robin"", ""tags"": ""Courage"", ""kingdom"": ""Commitment"", ""imgVer"": 1, ""use"": true}
	]";

	/// <summary>A real PNG of w x h grey pixels: signature, IHDR, IDAT (zlib), IEND.</summary>
	static byte[] Png(int w, int h)
	{
		var raw = new MemoryStream();
		// Each row is a 0 filter byte followed by three bytes per pixel, all 128; Png(8, 6) writes
		// 6 rows of 1 + 24 = 25 bytes, 150 bytes in all.
		for (int y = 0; y < h; y++) { raw.WriteByte(0); for (int x = 0; x < w * 3; x++) raw.WriteByte(128); }
		var z = new MemoryStream();
		// leaveOpen is true, so z can still be read after disposing zs has flushed the compressed
		// data into it.
		using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
		var png = new MemoryStream();
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
		Chunk(png, "IHDR", BigEndian(w), BigEndian(h), new byte[] { 8, 2, 0, 0, 0 });
		Chunk(png, "IDAT", z.ToArray());
		Chunk(png, "IEND");
		return png.ToArray();
	}

	/// <summary>
	/// Most significant byte first: 8 becomes 0, 0, 0, 8, as PNG lengths and sizes require.
	/// </summary>
	static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

	/// <summary>
	/// Writes one chunk as the data length, the four type bytes, the data, then a CRC.
	/// </summary>
	static void Chunk(Stream s, string type, params byte[][] parts)
	{
		var data = new MemoryStream();
		foreach (byte[] p in parts) data.Write(p, 0, p.Length);
		byte[] body = Encoding.ASCII.GetBytes(type);
		var crcInput = new MemoryStream();
		// The CRC covers the type and the data but not the length, so the type goes into the CRC
		// input.
		crcInput.Write(body, 0, 4);
		data.WriteTo(crcInput);
		// Bitwise CRC: the register starts at all ones, each byte is folded in and shifted through
		// eight times, and the result is complemented when written below.
		uint crc = 0xFFFFFFFF;
		foreach (byte b in crcInput.ToArray())
		{
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
		}
		// The length counts the data alone, so an IEND chunk with no parts gets a length of 0.
		s.Write(BigEndian((int)data.Length), 0, 4);
		crcInput.WriteTo(s);
		s.Write(BigEndian((int)~crc), 0, 4);
	}

	/// <summary>Starts the promo server with the list and a cover for each title, and points the game at it.</summary>
	LoopbackServer StartServer()
	{
		// Kept in the field so Dispose can stop it.
		server = new LoopbackServer();
		server.Put("get_promo_list/", PromoJson);
		// Every title gets the same 8 x 6 cover; the facts later check the width of 8.
		foreach (string sys in new[] { "tale_a", "tale_b", "tale_c", "robin" }) server.Put("img/" + sys, Png(8, 6));
		CrossConnect.promoServer = server.Url;
		return server;
	}

	static void StepUntil(Func<bool> done, int maxFrames = 600)
	{
		// The 1 ms sleep gives background downloads time to progress between frames; by default
		// the wait gives up after 600 frames.
		for (int i = 0; i < maxFrames && !done(); i++) { EngineHost.Step(); Thread.Sleep(1); }
		Assert.True(done(), "not done after " + maxFrames + " frames");
	}

	[Fact]
	public void FBShareWithATestLoginSendsAFeedForTheChosenLanguage()
	{
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		GameObject go = new GameObject("Share");
		Button button = go.AddComponent<Button>();
		FBShare share = go.AddComponent<FBShare>();
		share.rFeedLinkName = "Сказка А";
		share.rFeedLinkDescription = "Текст А";
		button.onClick.AddListener(share.ShareIt);
		EngineHost.Step();
		Assert.True(button.interactable);

		// Not logged in: the login is asked for and cancelled, so nothing is posted.
		button.onClick.Invoke();
		Assert.Empty(FB.Feeds);

		FB.TestLogIn(true);
		// Logged in and in Russian, the feed uses the r-prefixed fields set above.
		LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		button.onClick.Invoke();
		FBFeed feed = Assert.Single(FB.Feeds);
		Assert.Equal("Сказка А", feed.linkName);
		Assert.Equal("Текст А", feed.linkDescription);
		Assert.Equal(share.FeedLink, feed.link);

		// Back in English, the second feed takes its text from the share's English FeedLinkName
		// and FeedLinkDescription.
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		button.onClick.Invoke();
		Assert.Equal(2, FB.Feeds.Count);
		Assert.Equal(share.FeedLinkName, FB.Feeds[1].linkName);
		Assert.Equal(share.FeedLinkDescription, FB.Feeds[1].linkDescription);
	}

	[Fact]
	public void WebLinkButtonOpensItsStoreUrl()
	{
		StartServer();
		MainCamera();
		CrossConnect cc = new GameObject("CrossConnect").AddComponent<CrossConnect>();
		cc.loadImagesFromNet = true;
		GameObject go = new GameObject("Store link");
		go.AddComponent<BoxCollider2D>();
		WebLinkButton link = go.AddComponent<WebLinkButton>();
		link.useCrossConnect = true;
		link.addressType = WLType.store;
		EngineHost.Step();
		// Before the catalogue arrives, the link already holds its store address.
		Assert.Equal(link.storeAddress, link.webAddress);

		StepUntil(() => cc.dataStored.Value);
		// Once the catalogue is stored, a click on the link opens robin's iTunes URL, the app's
		// own entry.
		EngineHost.ClickWorld(Vector3.zero);
		Assert.Equal(new[] { "https://itunes.example/robin" }, EngineHost.OpenedUrls);
		// Each cover fetched through CrossConnect is kept and loads back.
		StepUntil(() => cc.imgAvail);
		// The saved cover decodes back to the 8-pixel-wide PNG the server sent.
		Assert.Equal(8, PromoData.LoadPNG(Application.persistentDataPath + "/tale_b").width);
	}

	[Fact]
	public void PageTurnGameWinAndFocusLossReachAnalyticsWithPageNameLanguageAndType()
	{
		purchaseHandlerUsed = true;
		LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		LanguageEvents.instance.narrationLength.OnNext(5f);
		GameObject app = new GameObject("App");
		app.AddComponent<InAppPurchaseHandler>();
		// fish_game is listed as a game, so its page is reported as a game and the others as
		// stories.
		app.AddComponent<PageWatcher>().gameList.Add("fish_game");
		app.AddComponent<GAnalyticsController>();
		app.AddComponent<GlobalTracking>();
		app.AddComponent<StartUp>();
		EngineHost.Step();

		// The cover page runs 2 s, fish_game is won and left after 1 s, and credits stays open;
		// each page change reports the page that was left.
		PageEvents.instance.currentPage.OnNext("cover");
		EngineHost.RunFor(2f);
		PageEvents.instance.currentPage.OnNext("fish_game");
		AnalyticsEvents.GameWin("fish_game");
		EngineHost.RunFor(1f);
		PageEvents.instance.currentPage.OnNext("credits");

		// GameAnalytics: one completed progression per page left, with the version played.
		Assert.Equal(new[] { "Complete:cover:free", "Complete:fish_game:free" }, GameAnalytics.Sent.ConvertAll(e => e.ToString()));
		// The page type and the game's outcome.
		Assert.Contains("Log: pageType:story:finished:cover", EngineHost.Log);
		Assert.Contains("Log: pageType:game:finished:fish_game", EngineHost.Log);
		// Google Analytics: the language in use and a view of each page.
		Assert.Contains(GoogleAnalytics.Sent, h => h.type == GoogleAnalyticsHitType.EVENT && h["category"] == "Language" && h["label"] == "Russian");
		Assert.Equal(new[] { "cover", "fish_game", "credits" },
			GoogleAnalytics.Sent.FindAll(h => h.type == GoogleAnalyticsHitType.APPVIEW).ConvertAll(h => h["screen name"]));
		// AppsFlyer was started with the app's key.
		Assert.Equal("YOUR_APPSFLYER_DEV_KEY", AppsFlyer.DevKey);

		// Leaving the app reports a page exit with the time spent on the page.
		IDictionary<string, object> exit = null;
		IDisposable watch = AnalyticsEvents.instance.pageExit.Subscribe(d => exit = d);
		EngineHost.RunFor(2f);
		// Losing focus after 2 s on credits should raise pageExit with that time, compared to one
		// decimal place.
		EngineHost.SetFocus(false);
		watch.Dispose();
		Assert.Equal("credits", exit["page name"]);
		Assert.Equal(2f, (float)exit["time on page"], 1);
	}

	[Fact]
	public void PromoCatalogueFromTheLocalServerBecomesTaleDataAndIsCached()
	{
		StartServer();
		List<TaleData> tales = null;
		JsonPersistance.BeginJsonDownload(l => tales = l);
		// A cover cached from an older catalogue (imgVer 0, saved as 1) is fetched again.
		ImagePersitance.SaveImg(new Texture2D(4, 4), "tale_a", 1);
		CrossDataControll.CheckImages();
		// Waits for both the catalogue callback and the covers, then separately for tale_a's
		// refetched version.
		StepUntil(() => tales != null && ImagePersitance.ImageExists("tale_a") && ImagePersitance.ImageExists("tale_c"));
		StepUntil(() => ImagePersitance.SavedVer("tale_a") == 3);

		Assert.Equal(new[] { "tale_a", "tale_b", "tale_c", "robin" }, tales.ConvertAll(t => t.sys_name));
		TaleData taleA = tales[0];
		Assert.Equal("Сказка А", taleA.ruTitle);
		Assert.Equal(TaleData.Kingdom.GreatFeats, taleA.kingdom);
		Assert.Equal(new[] { "Courage", "Wit" }, taleA.tagList);
		Assert.Equal(2L, taleA.imgVer);
		// The raw JSON is cached in PlayerPrefs exactly as served.
		Assert.Equal(PromoJson, PlayerPrefs.GetString(JsonPersistance._rawJson));
		Assert.Equal(3, ImagePersitance.SavedVer("tale_a"));

		// A refresh that is not a JSON array keeps the cached catalogue.
		server.Put("get_promo_list/", "<html>busy</html>");
		JsonPersistance.BeginJsonDownload(l => { });
		// Waits until the refresh request has reached the server, then gives any write 30 more
		// frames before checking that the cache was kept.
		StepUntil(() => server.Hits("get_promo_list/") == 3);
		for (int i = 0; i < 30; i++) { EngineHost.Step(); Thread.Sleep(2); }
		Assert.Equal(PromoJson, PlayerPrefs.GetString(JsonPersistance._rawJson));

		// The server goes down: a failed refresh keeps the cache, and the catalogue comes from it.
		server.Dispose();
		GameObject scene = new GameObject("Promo");
		scene.AddComponent<JsonInitial>();
		// With the server gone, the new scene's catalogue and covers come only from the cache.
		CrossDataControll data = scene.AddComponent<CrossDataControll>();
		EngineHost.Frames(30);
		Assert.Equal(PromoJson, PlayerPrefs.GetString(JsonPersistance._rawJson));
		Assert.Equal(4, data.taleList.Count);
		List<CompleteTale> heart = data.RequestKingDataList(TaleData.Kingdom.Heart);
		// Only the two Heart titles come back, in catalogue order, each with its 8-pixel-wide
		// cover.
		Assert.Equal(new[] { "tale_b", "tale_c" }, heart.ConvertAll(t => t.tale.sys_name));
		Assert.All(heart, t => Assert.Equal(8, t.image.texture.width));
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent<T>();
	}

	[Fact]
	public void SpawnTaleTilesMakesATileForEachTitleOfAKingdomAndSelectionFillsInfoDisplay()
	{
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		// The catalogue and covers an earlier launch cached.
		PlayerPrefs.SetString(JsonPersistance._rawJson, PromoJson);
		foreach (string sys in new[] { "tale_a", "tale_b", "tale_c", "robin" })
		{
			var tex = new Texture2D(4, 4);
			// LoadImage replaces the 4 x 4 texture with the decoded 8 x 6 cover before it is
			// cached.
			tex.LoadImage(Png(8, 6));
			ImagePersitance.SaveImg(tex, sys, 2);
		}

		// The tile prefab.
		GameObject tile = new GameObject("Tile");
		PromoTile promoTile = tile.AddComponent<PromoTile>();
		promoTile.img = tile.AddComponent<Image>();
		promoTile.box = tile.AddComponent<BoxCollider2D>();
		EngineHost.MakePrefab(tile);

		// The promo browser as the scene holds it, woken when it is loaded.
		GameObject root = new GameObject("Browser");
		// The browser stays inactive until every reference is wired, as a loaded scene would wake
		// it.
		root.SetActive(false);
		CrossDataControll data = root.AddComponent<CrossDataControll>();
		InfoDisplay info = Child<InfoDisplay>(root, "Info");
		info.useAlt = true;
		info.textControll = Child<TextBoxController>(info.gameObject, "Description");
		info.textControll.textBoxes.Add(info.textControll.gameObject.AddComponent<CatlikeCoding.TextBox.TextBox>());
		info.titleBox = Child<TextMeshProUGUI>(info.gameObject, "Title");
		info.kingdomTitle = Child<TextMeshProUGUI>(info.gameObject, "Kingdom");
		info.value = Child<TextMeshProUGUI>(info.gameObject, "Value");
		info.chiTitleBox = Child<TextMeshProUGUI>(info.gameObject, "ChiTitle");
		info.chiTingdomTitle = Child<TextMeshProUGUI>(info.gameObject, "ChiKingdom");
		info.chiValue = Child<TextMeshProUGUI>(info.gameObject, "ChiValue");
		info.kingOf = Child<Transform>(info.gameObject, "KingdomOf").gameObject;
		info.chiKof = Child<Transform>(info.gameObject, "ChiKingdomOf").gameObject;
		info.installBtn = Child<Transform>(info.gameObject, "Install").gameObject;
		info.openBtn = Child<Transform>(info.gameObject, "Open").gameObject;
		info.textboxContainer = info.textControll.transform;
		SpawnTaleTiles tiles = Child<SpawnTaleTiles>(root, "Tiles");
		tiles.canvasGroup = tiles.gameObject.AddComponent<CanvasGroup>();
		tiles.spawnContainer = Child<SnapPosition>(tiles.gameObject, "Carousel").gameObject;
		// The spacing of 3.4 is one tile step; the carousel is later moved by exactly that
		// distance.
		tiles.spawnContainer.GetComponent<SnapPosition>().space = 3.4f;
		tiles.prefabToSapwn = tile;
		tiles.crossData = data;
		tiles.textBox = info;
		ScreenChange change = Child<ScreenChange>(root, "Screens");
		change.taleTiles = tiles;
		tiles.screenChange = change;
		InfoKingdom kingdoms = Child<InfoKingdom>(root, "Kingdoms");
		kingdoms.canvasGroup = kingdoms.gameObject.AddComponent<CanvasGroup>();
		kingdoms.textTitle = Child<TextMeshProUGUI>(kingdoms.gameObject, "Title");
		kingdoms.ChiTitle = Child<TextMeshProUGUI>(kingdoms.gameObject, "ChiTitle");
		kingdoms.change = change;
		change.kingdomInfo = kingdoms;
		root.SetActive(true);
		EngineHost.Frames(30);

		// The Heart button of the kingdoms screen.
		kingdoms.TransHeart();
		EngineHost.Frames(2);
		Assert.Equal("Heart", kingdoms.textTitle.text);
		Transform carousel = tiles.spawnContainer.transform;
		Assert.Equal(2, carousel.childCount);
		Assert.Equal("Tale B", info.titleBox.text);
		Assert.Equal("Heart", info.kingdomTitle.text);
		Assert.Equal("Text B.", info.textControll.textBoxes[0].text);

		// Sliding the carousel one tile on selects the next title.
		carousel.localPosition = new Vector3(-3.4f, 0, 0);
		EngineHost.Step();
		Assert.Equal("Tale C", info.titleBox.text);
		Assert.Equal("Text C.", info.textControll.textBoxes[0].text);
		Assert.True(info.installBtn.activeSelf);
		// tale_c has only a Play link, so installing opens that URL.
		info.Install();
		Assert.Equal(new[] { "https://play.example/c" }, EngineHost.OpenedUrls);
	}
}
