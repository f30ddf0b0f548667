/*
 * Opens a Facebook or store web address on click. Start resolves it from inspector defaults, or
 * with cross-connect on from cached promo JSON in PlayerPrefs whose entry matches this app's
 * system name. Later image-availability and data-stored notifications re-read the cache and
 * resolve again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;

public enum WLType
{
	facebook,store
}

public class WebLinkButton : MonoBehaviour {
	
	tk2dUIItem button;
	
	public WLType addressType;
	
	public PromoData data;
	private CrossConnect cc;

	public string webAddress = string.Empty;
	public bool useCrossConnect;
	
	public string storeAddress = "http://apps.studio.example/apps/";

	public string facebookAddress = "https://www.facebook.com/examplestudio";
// Use this for initialization
	void Start () {
		print ("InitialTESTSTSTSSTSTSTSTS");
		
		if(useCrossConnect)
		{
			print ("InitialTESTSTSTSSTSTSTSTS");
			cc = CrossConnect.ccSingleton;
			if(cc == null)
			{	
				return;
			}
			print ("InitialTESTSTSTSSTSTSTSTS");
			
			string json = PlayerPrefs.GetString(CrossConnect._rawJson);
			// An empty cache only logs a warning; ExtractType still falls back to the inspector
			// defaults.
			if(json == string.Empty)
			{
				Debug.LogWarning("No cached Json - Is there no internet?");
			}
			else
			{
				FromJson(json);
			}
			// If images are not yet available, the cache is parsed again once the availability
			// stream emits.
			if(cc.imgAvail)
			{
				FromJson(json);
			}
			else
			{
				cc.obsImgAvail.Subscribe( _ => {
					string tempJson = PlayerPrefs.GetString(CrossConnect._rawJson);
					FromJson(tempJson);	
				});
			}
			// Only true values re-read the cache.
			cc.dataStored.Where(b=> { bool check = true; return b==check;}).Subscribe(b =>
			{
				string tempJson = PlayerPrefs.GetString(CrossConnect._rawJson);
				FromJson(tempJson);	
				print ("ITRUESSSSSSSSSSSSSSSSSSSSSSSSSS");		
			});
			ExtractType();
		}
		else
		{
			ExtractType();
		}
	}
	
	void FromJson(string json)
	{
		
		print (json);
		List<object> list = MiniJSON.Json.Deserialize(json) as List<object>;
		if(list == null)
		{
			return;
		}
		// Each element must be a string-keyed dictionary; if several entries match the system
		// name, the last one wins.
		foreach(Dictionary<string, object> d in list)
		{
			print ("doop");
			PromoData tempData = new PromoData(d);
			if(tempData.sys_name == CrossConnect.ccSingleton.my_sys)
			{
				data = tempData;
				ExtractType();
			}
		}
	}
	
	void ExtractType()
	{
		
		switch(addressType)
		{
			case WLType.facebook:
				
				webAddress = FB();
				break;
			case WLType.store:
				webAddress = Store();
				break;
		}	
	}
	
	string FB()
	{
		if(data == null)
		{
			return facebookAddress;	
		}
		string adr = data.urlFacebook;
		// An empty promo address falls back to the inspector default.
		if(adr == string.Empty)
		{
			adr = facebookAddress;
		}
		return adr;
	}

	void OnMouseDown()
	{
		OnButtonPress();
	}
	
	void OnButtonPress () {
		// Nothing opens while the address is empty.
		if(webAddress != string.Empty)
			Application.OpenURL(webAddress);
	}
	
	string Store()
	{
		
		if(data == null)
		{
			return storeAddress;	
		}
			
		string temp_store_url = string.Empty;
		temp_store_url = data.urlItunes;
		if(temp_store_url == string.Empty)
		{
			temp_store_url = "http://apps.studio.example/apps/";
		}
		return temp_store_url;
	}
}
