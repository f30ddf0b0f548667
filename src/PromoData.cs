/*
 * Holds one promotion entry, built from a parsed JSON dictionary, from a LocalPromoData, or from a
 * sys_name alone. Prefs compares the title and desc stored in PlayerPrefs, starts an image
 * download, and then stores the current values. A downloaded texture becomes spriteImg, is
 * published once on obsSprite, and is saved through ImagePersitance under the entry's sys_name.
 */
using System.IO;
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Policy;
using System.Net.Cache;
using System.Runtime.Remoting.Messaging;
using System.Security.Cryptography;
using UniRx;

[Serializable]
public class PromoData {

	private Dictionary<string, object> dataConv;

	public string _id 		= string.Empty;
	public string title 	= string.Empty;
	public string desc 		= string.Empty;
	public string sys_name  = string.Empty;

	public string ruTitle	= string.Empty;
	public string ruDesc	= string.Empty;

	public 	bool use;

	public  Subject<Sprite> obsSprite = new Subject<Sprite>();

	public Texture2D img;
	public Sprite spriteImg;

	public string urlItunes = string.Empty;
	public string urlGplay = string.Empty;
	public string urlAmazon = string.Empty;
	public string urlFacebook = string.Empty;

	public PromoData(object data)
	{
		// If data is not a Dictionary<string, object>, dataConv is null and the first lookup
		// throws NullReferenceException.
		dataConv = data as Dictionary<string, object>;
		GetItemString ("_id", ref _id);
		GetItemString ("title", ref title);
		GetItemString ("desc", ref desc);
		GetItemString ("sys_name", ref sys_name);
		GetItemString ("ruTitle", ref ruTitle);
		GetItemString ("ruDesc", ref ruDesc);
		GetItemString ("urlItunes", ref urlItunes);
		GetItemString ("urlGplay", ref urlGplay);
		GetItemString ("urlAmazon", ref urlAmazon);
		GetItemString ("urlFacebook", ref urlFacebook);
		GetItemBool ("use", ref use);

	}

	public PromoData(LocalPromoData lData)
	{
		this.title = lData.title;
		ruTitle = lData.ruTitle;
		desc = lData.desc;
		ruDesc = lData.ruDesc;
		sys_name = lData.sys_name;
		spriteImg = lData.img;
		urlItunes = lData.urlItunes;
		urlGplay = lData.urlGplay;
		urlFacebook = lData.urlFacebook;
		urlAmazon = lData.urlAmazon;
		// Local entries are always treated as enabled, and _id keeps its empty default.
		use = true;
	}

	public PromoData(string _sysName)
	{
		sys_name = _sysName;
		LoadFromSysName();
	}

	/// <summary>
	/// Keys that are missing or null leave the field's default; a present value that is not a
	/// string throws InvalidCastException.
	/// </summary>
	void GetItemString(string s, ref string rej)
	{
		object o = null;
		dataConv.TryGetValue (s, out o);
		if (o != null) {
			rej = (string)o;	
		}
	}

	void GetItemBool(string s, ref bool rej)
	{
		object o = null;
		dataConv.TryGetValue (s, out o);
		if (o != null) {
			rej = (bool)o;	
		}
	}


	bool isNew;

	public void Prefs()
	{
		// Computed before the writes below, because IsUpdated reads the previously stored values;
		// isNew is true only when both title and desc count as updated.
		isNew = IsUpdated ("title", title) && IsUpdated ("desc", desc);
		DLImg ();
		PlayerPrefs.SetString (sys_name + "title" , title);
		PlayerPrefs.SetString (sys_name + "desc" , desc);
		PlayerPrefs.Save ();
		Debug.Log ("Prefs Hit");
	}

	/// <summary>
	/// Returns true when no image file exists at ImgPath. It returns false when nothing was stored
	/// yet or the stored value equals cur, and true otherwise.
	/// </summary>
	bool IsUpdated(string s, string cur)
	{
		var old = PlayerPrefs.GetString (sys_name + s);
		if(!File.Exists(ImgPath()))
		{
			return true;
		}
		if (old == string.Empty || old == cur) {
			return false;
		}
		return true;
	}

	void LoadFromSysName()
	{
	}

	void DLImg()
	{
		// No request is made for disabled entries or an empty sys_name, so obsSprite never emits
		// for them.
		if (!use) {
			return;
		}
		if(this.sys_name != string.Empty)
		{
			// The image URL is the promo image base followed by sys_name.
			DownloadImg.GetWWW (CrossConnect._promoImgs + this.sys_name).Subscribe(x => {
				GenSprite(x);
				img = x;
				SaveImg();
				Debug.Log("got img");
			},xerr => {
				Debug.LogError(xerr);
			});
		}
	}

	void SaveImg()
	{
		string imgPath = ImgPath ();
		king.ImagePersitance.SaveImg (img, sys_name, king.ImagePersitance.SavedVer (sys_name));
	}

	void LoadImg()
	{
		img = LoadPNG (ImgPath ());
		GenSprite (img);
	}

	/// <summary>
	/// obsSprite completes after its first sprite, so a sprite from any later call reaches no
	/// subscriber.
	/// </summary>
	void GenSprite(Texture2D x)
	{
		this.spriteImg = Sprite.Create (x, new Rect (0, 0, x.width, x.height), new Vector2 (0.5f, 0.5f));
		obsSprite.OnNext (spriteImg);
		obsSprite.OnCompleted ();
	}

	string ImgPath()
	{
		// Files sit directly under the persistent data path, named by sys_name with no extension.
		return string.Format ("{0}/{1}", Application.persistentDataPath, sys_name);
	}

	public static Texture2D LoadPNG(string filePath) {

		Texture2D tex = king.ImagePersitance.LoadPNG (filePath);

		return tex;
	}
}
