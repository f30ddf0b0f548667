/*
 * Fetches a promotion list from the promo server on Awake, caches the raw JSON in PlayerPrefs, and
 * builds PromoData entries from it. Entries with use set whose sys_name differs from my_sys go
 * into avail, where GetPromo looks them up. When loadImagesFromNet is set, each available entry
 * downloads its image. Once every available entry has produced a sprite, imgAvail is set and
 * obsImgAvail emits true once and then completes.
 */
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.UI;
using UnityEngine;
using boots;
using UniRx;
using System.Linq;

public class CrossConnect : ObservableMonoBehaviour
{
	// The promo server: a setting that the host or a test points elsewhere.
	public static string promoServer = "https://promo-server.example/";
	public static string _promoList { get { return promoServer + "get_promo_list/"; } }
	public static string _promoImgs { get { return promoServer + "img/"; } }

	public const string _downAtLeastOnce = "download atleast once";
	public const string _rawJson = "rawJsonFromServer";

	public PromoData currentData;

	public string my_sys =	"robin";

	public List<PromoData> pData = new List<PromoData>();

	public List<PromoData> avail = new List<PromoData>();
	public List<PromoData> imgGot = new List<PromoData>();

	public static CrossConnect ccSingleton;
	
	public Subject<bool> obsImgAvail = new Subject<bool>();
	public BehaviorSubject<bool> dataStored = new BehaviorSubject<bool>(false);
	public bool imgAvail;
	public bool loadImagesFromNet;

	public override void Awake()
	{
		// Assigned before the request is issued, so the last CrossConnect to wake is the one held
		// here.
		ccSingleton = this;

		var j  = 
			ObservableWWW.Get(_promoList)
				.Select(plist => plist);
						
		// The error handler logs a fixed message and drops the exception; RefreshStatus then never
		// runs, and dataStored stays false.
		j.Subscribe (plist => {
			RefreshStatus(plist);
		},ex => {
			Debug.LogError("Error occured");
		});
		
		base.Awake ();
	}
	
	public PromoData GetPromo(string sys_name)
	{
		// First throws InvalidOperationException when no available promo has that sys_name.
		return avail.Where(av => av.sys_name == sys_name).First();
	}
	
	void ConvertToAvail()
	{
		foreach (PromoData d in pData) {
			// Keeps only promos with use set whose sys_name differs from my_sys.
			if(d.use && d.sys_name != my_sys)
			{
				avail.Add(d);
			}
		}
	}

    void RefreshStatus(string x)
    {
        // A body that is not a JSON array gives null here, and no promos are built from it.
        var datalist = Json.Deserialize(x) as List<object>;
		
		// Only a JSON array is cached; dataStored is raised before parsing succeeds.
		if (datalist != null)
			PlayerPrefs.SetString(_rawJson, x);
        dataStored.OnNext(true);
		
		if (datalist == null)
		{
			Debug.LogError("Promo list is not a JSON array");
			return;
		}
		
        foreach (Dictionary<string, object> entry in datalist)
        {
			var pdata = new PromoData(entry);
			pData.Add (pdata);
        }
		
		ConvertToAvail ();

		// cycle counts the sprites received. With three available promos, the third sprite makes
		// avail.Count - cycle zero and raises obsImgAvail. With none available, this never fires.
		int cycle = 0;
		foreach (PromoData po in avail) {
			var nPo = po;
			po.obsSprite.Subscribe(_ => {
				cycle++;
				imgGot.Add(nPo);
				if(avail.Count - cycle == 0)
				{
					imgAvail = true;
					obsImgAvail.OnNext(true);
					obsImgAvail.OnCompleted();
				}
			});
		}
		avail.ForEach (po => {
			// Without loadImagesFromNet no download starts, so obsSprite never emits and
			// obsImgAvail never fires.
			if(!loadImagesFromNet) return;
			po.Prefs();
		});
    }
	
}
