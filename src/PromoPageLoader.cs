using king;

using MiniJSON;

using System;
using System.Collections.Generic;
using System.Linq;

using UniRx;

using UnityEngine;

public class PromoPageLoader : MonoBehaviour
{
	/// <summary>
	/// Static, so the count carries over between loader instances; tile positions use a count
	/// kept per SpawnAvail call, with x offset count * 3.4, so the third tile sits at 6.8.
	/// </summary>
	private static int loadedCount;
	public Subject<PromoData> firstDone = new Subject<PromoData>();
	public Subject<PromoData> currentActive = new Subject<PromoData>();
	public PromoData currentData;
	private string my_sys;
	private CrossConnect cc;
	public Transform menuPnt;
	public Transform templ;

	/// <summary>
	/// List for holding all client data
	/// </summary>
	private List<PromoData> pData = new List<PromoData>();

	/// <summary>
	/// List for holding client data that is flagged as 'use = true'
	/// </summary>
	private List<PromoData> avail = new List<PromoData>();

	private void Start()
	{
		// A menu that already has children is taken as built, so nothing is spawned twice.
		if (menuPnt.childCount > 0)
			return;
		my_sys = CrossConnect.ccSingleton.my_sys;
		cc = CrossConnect.ccSingleton;
		if (cc == null)
		{
			Debug.LogError("No Cross Connect in scene. Terminating.");
			return;
		}
		firstDone.Subscribe(x => currentData = x);
		currentActive.Subscribe(x => currentData = x);
		var json = PlayerPrefs.GetString(CrossConnect._rawJson);
		if (json == string.Empty)
			Debug.LogWarning("Is there no internet?");
		// If images are not ready yet, the JSON is read again from PlayerPrefs when they are, not
		// taken from the earlier read.
		if (cc.imgAvail)
			FromJson(json);
		else
			cc.obsImgAvail.Subscribe(_ =>
			{
				json = PlayerPrefs.GetString(CrossConnect._rawJson);
				FromJson(json);
			});
	}

	private void FromJson(string json)
	{
		List<object> list = Json.Deserialize(json) as List<object>;
		if (list != null)
		{
			// Each element must be a Dictionary<string, object>; any other element type throws in
			// the cast.
			foreach (Dictionary<string, object> entry in list)
			{
				PromoData pClient = new PromoData(entry);
				pData.Add(pClient);
			}
		}
		ConvertToAvail();
		SpawnAvail();
	}

	/// <summary>
	/// populating List<Promodata> avail
	/// </summary>
	private void ConvertToAvail()
	{
		// Keeps only entries flagged use and drops the entry whose sys_name matches this app's
		// own.
		var queryCollection = from av in pData
							  where av.use
							  where av.sys_name != my_sys
							  select av;
		avail.AddRange(queryCollection);
	}

	/// <summary>
	/// spawns out client gameobjects
	/// </summary>
	private void SpawnAvail()
	{
		var mult = 3.4f;
		var placed = 0;
		templ.gameObject.SetActive(false);
		foreach (var promoData in avail)
		{
			var nPo = promoData;
			// A tile is spawned when its sprite arrives, so arrival order, not list order, decides
			// its position.
			promoData.obsSprite.Subscribe(spr =>
			{
				var cloneSpawned = Instantiate(templ);
				var sRend = cloneSpawned.GetComponent<SpriteRenderer>();
				cloneSpawned.transform.parent = menuPnt;
				cloneSpawned.localScale = Vector3.one;
				sRend.sprite = spr;

				var loc = new Vector3(placed * mult, 0);

				var center = cloneSpawned.GetComponent<CenterItem>();
				center.CurrentData(nPo, this);

				cloneSpawned.localPosition = loc;
				cloneSpawned.gameObject.SetActive(true);
				firstDone.OnNext(nPo);
				// After completion later OnNext calls are ignored, so only the first spawned tile
				// reaches currentData through firstDone.
				firstDone.OnCompleted();
				loadedCount++;
				placed++;
			});
			promoData.Prefs();
		}
	}
}
