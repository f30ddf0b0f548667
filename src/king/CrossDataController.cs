/*
 * Keeps the tale catalogue: a cached or downloaded TaleData list, one PersistedImage per tale, and
 * dComplete, which pairs each tale with its sprite by sys_name. On Awake the AwakeState coroutine
 * makes sure every tale has an image slot, requests images, and then rebuilds dComplete. That
 * order matters because BuildCompleTaleList looks up an image for every tale. The Request methods
 * filter dComplete by tag, by kingdom or not at all, load missing sprites from disk, and rebuild
 * once synchronously when nothing matches. The text lookups map tags and kingdom names between
 * English, Russian and Chinese according to the current language.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;
using UniRx;
using uFrame.MVVM.Bindings;

namespace king
{

	/// <summary>
	/// A struct, so a copy taken from dComplete must be written back after its image is changed.
	/// </summary>
	[Serializable]
	public struct CompleteTale
	{
		public CompleteTale(TaleData _tale, Sprite _img)
		{
			tale = _tale;
			image = _img;
		}
		
		public readonly TaleData tale;
		public Sprite image;
	}

	public class CrossDataControll : MonoBehaviour
	{
		public static CrossDataControll instance;

		public boots.Lang language;

		public List<TaleData> taleList = new List<TaleData>(); 	

		public List<PersistedImage> persistedImages = new List<PersistedImage>();

		public List<TransValues> translatedValues = new List<TransValues>();

		/// <summary>
		/// Built lazily on the first read while kingdomTrans is empty; Item1 is English, Item2
		/// Russian and Item3 Chinese.
		/// </summary>
		public Dictionary<TaleData.Kingdom,Tuple<string,string,string>> tranlsatedKdoms
		{
			get
			{
				if(kingdomTrans.Count == 0)
				{
					BuildKdomTrans();
				}
				return kingdomTrans;
			}
		}

		Dictionary<TaleData.Kingdom,Tuple<string,string,string>> kingdomTrans = new Dictionary<TaleData.Kingdom,Tuple<string,string,string>>(); 
		
		public Dictionary<string, CompleteTale> dComplete = new Dictionary<string, CompleteTale>(); 

		/// <summary>
		/// Returns a new TransValues on each read, and its chiValue is left unset.
		/// </summary>
		public  static TransValues kingdomOf
		{
			get
			{
				return new TransValues(){engValue = "Kingdom of",rusValue="Королевство"};
			}
		}

		List<string> tagsAvailable = new List<string>();

		void Awake()
		{
			instance = this;
			var v = JsonPersistance.RetreiveSavedJson();
			// The saved list replaces the default only when it holds more than two tales.
			if(v.Count > 2)
			{
				taleList = v;
			}
			// PullUpdatedData starts this same chain again after a download.
			StartCoroutine("AwakeState");
			LanguageEvents.instance.usingLang.Subscribe(lang => {
				language = lang;
			}).DisposeWith(gameObject);

			// On scene teardown the static instance is cleared; both subscriptions end when the
			// GameObject is destroyed.
			boots.PageLoader.destroyWithScene.Subscribe(_ =>{
				DoDestroy();
			}).DisposeWith(gameObject);
		}

		/// <summary>
		/// Each step runs to completion before the next one starts; the first step adds the image
		/// slots that the third one depends on.
		/// </summary>
		IEnumerator AwakeState()
		{
			yield return StartCoroutine ("EnsurePerImgHasSysEn");
			yield return StartCoroutine ("LoadImages");
			yield return StartCoroutine ("BuildCompleTaleList");
		}


		void DoDestroy()
		{
			instance = null;
		}

		void BuildKdomTrans()
		{
			kingdomTrans.Add (TaleData.Kingdom.GreatFeats,		new Tuple<string, string,string>("Great Feats", "Побед","伟绩" ));	
			kingdomTrans.Add (TaleData.Kingdom.Heart,			new Tuple<string, string,string>("Heart", 		"Доброты","心灵"));
			kingdomTrans.Add (TaleData.Kingdom.Commitment,		new Tuple<string, string,string>("Commitment", 	"Ответственности","忠诚"));
		}

		public void PullUpdatedData()
		{
            JsonPersistance.BeginJsonDownload(lst => {
                // Downloaded tales replace cached ones with the same sys_name; the result is stored back in taleList.
                taleList = taleList.Where (t => !lst.Any (n => n.sys_name == t.sys_name)).Union (lst).ToList ();
                // Rerunning the startup chain adds slots for newly downloaded tales and rebuilds
                // dComplete.
                StartCoroutine("AwakeState");
			});
		}

		public void EditorPullUpdatedData()
		{
			// Clearing first means every downloaded tale gets a fresh slot in
			// EditorProcUpdatedData.
			persistedImages.Clear ();
			JsonPersistance.BeginJsonDownload (lst => {
				taleList = lst;
				EditorProcUpdatedData();
			});
		}

		void EditorProcUpdatedData()
		{

			var a = new List<string> ();
			foreach (var pi in persistedImages) {
				a.Add(pi.sys_name);
			}

			foreach (var tale in taleList) {
				if(!a.Contains(tale.sys_name))
				{
					var img = new PersistedImage() {  sys_name = tale.sys_name};
					persistedImages.Add(img);
				}
				foreach (var pi in persistedImages) {
					// The requested version is one below the saved one, never below -1: a saved 3
					// asks for 2, and a saved 0 or less asks for -1. Each result replaces the slot
					// that has that sys_name.
					ImagePersitance.GetImg(pi.sys_name,Mathf.Max(ImagePersitance.SavedVer(pi.sys_name) - 1, -1), spr =>{
						UpdateImage(pi.sys_name,spr);
					});
				}
			}
		}

		public string GetKingdomText(TaleData.Kingdom kdom)
		{
			// Russian, and any language other than English or Chinese, falls through to Item2. A
			// kingdom missing from the table throws KeyNotFoundException.
			if(language == boots.Lang.English){
				return tranlsatedKdoms[kdom].Item1	;
			}
			if(language == boots.Lang.Chinese)
			{
				return tranlsatedKdoms[kdom].Item3;

			}
			return tranlsatedKdoms[kdom].Item2	;
		}

		public void EnsurePerImgHasSys()
		{
			StartCoroutine ("EnsurePerImgHasSysEn");
		}

		IEnumerator EnsurePerImgHasSysEn()
		{
			var tmp = new List<string> ();
			// Yields one frame per item, so this is spread over roughly as many frames as there
			// are slots plus tales.
			foreach ( var p in persistedImages) {
				tmp.Add(p.sys_name);
				yield return null;
			}
			foreach (var tale in taleList) {
				if(!tmp.Contains(tale.sys_name))
				{
					var img = new PersistedImage() {  sys_name = tale.sys_name};
					persistedImages.Add(img);
				}
				yield return null;
			}
		}

		void DoBuildNow()
		{
			// Calling MoveNext until it ends runs the whole build within this one call; the yields
			// only pause between steps when it runs as a coroutine.
			var e = BuildCompleTaleList ();
			
			while (e.MoveNext()) {

			}
		}

		public IEnumerator BuildCompleTaleList()
		{

			var dTales = new Dictionary<string, TaleData>();
			var dImages = new Dictionary<string, Sprite>();
			var dPart = new Dictionary<string, CompleteTale>();
			
			foreach (var kv in taleList) {
				// Add throws ArgumentException if two tales share a sys_name.
				dTales.Add (kv.sys_name, kv);
				yield return null;
			}

			foreach (var pimg in persistedImages) {
				dImages.Add(pimg.sys_name,pimg.image);
				yield return null;
			}

			foreach(var kv in dTales)
			{
				// Throws KeyNotFoundException if a tale has no PersistedImage; in AwakeState,
				// EnsurePerImgHasSysEn runs first and prevents that.
				var ct = new CompleteTale(kv.Value, dImages[kv.Key]);
				dPart.Add(kv.Key,ct);
				yield return null;
			}
			// dComplete is swapped in only after the loops end, so readers see the previous
			// dictionary until the build finishes.
			dComplete = dPart;
		}

		public void InitTransList()
		{
			// Rebuilds the list from scratch, and only engValue is filled, so the Russian and
			// Chinese values start unset.
			var tags = GenerateTagList ();
			translatedValues.Clear ();
			foreach (var n in tags) {
				var a = new TransValues();
				a.engValue = n;
				translatedValues.Add(a);
			}
		}

		public List<string> GenerateTagList()
		{
			var ti = new List<string>();

			foreach (var tale in taleList) {
                // Tags are deduplicated in first-seen order, and tales without a tag list are
                // skipped.
                if(tale.tagList == null) continue;
				foreach (var tag in tale.tagList) {
					if (!ti.Contains(tag))
					{
						ti.Add(tag);
					}
				}
			}
			return ti;
		}
		
		public List<CompleteTale> RequestDataList(string tag, bool st= true)
		{
			var ma = new List<CompleteTale>();
			
			// The tag is mapped to its English form first, since tale tag lists are compared
			// against that form.
			var ut = TranslateTag (tag);
			
			// Keys are copied so that dComplete[n] can be assigned inside the loop without
			// breaking the enumeration.
			var k = new List<string>(dComplete.Keys);
			
			foreach(var n in k)
			{
				
				var te = dComplete[n]; 
				if(!te.tale.use) continue; 
				
				if(te.tale.tagList == null) continue;
				
				// A missing sprite is loaded from disk. If that also fails the tale is skipped;
				// otherwise the updated copy is stored back.
				if(te.image == null) {
					MonoBehaviour.print ("Skip for image:" + te.tale.title);
					te.image = ImagePersitance.LoadImg (te.tale.sys_name);
					if(te.image == null)
					{
						continue;
					}
					dComplete[n] = te;
				}
				
				if(te.tale.tagList.Contains(ut))
				{
					ma.Add(te);
				}
			}

			// With no match and st true, dComplete is rebuilt synchronously and the search runs
			// once more with st false, so it recurses at most once.
			if(ma.Count == 0) {
				if(st)
				{
					DoBuildNow();
					return RequestDataList(tag,false);
				}
			}
			
			return ma;
		}
		
		public string TranslateTag(string rus)
		{
			// Returns the input unchanged in English. Otherwise it returns the English value of
			// the first entry whose Russian or Chinese value matches, or an empty string.
			if(language == boots.Lang.English) return rus;
			
			foreach (var v in translatedValues) {
				if(v.rusValue == rus)
				{
					return v.engValue;
				}
				if(v.chiValue == rus)
				{
					return v.engValue;
				}
			}
			
			return string.Empty;
		}
		
		/// <summary>
		/// Works like RequestDataList without the tag filter, and tales without a tag list are kept
		/// here.
		/// </summary>
		public List<CompleteTale> RequestUnFiltered(bool st = true)
		{
			var ma = new List<CompleteTale>();
			var k = new List<string>(dComplete.Keys);

			foreach(var n in k)
			{
				var te = dComplete[n]; 
				var tale = te.tale;
				if(!tale.use) continue; 
				
				if(te.image == null) {
					MonoBehaviour.print ("Skip for image:" + te.tale.title);
					te.image = ImagePersitance.LoadImg (te.tale.sys_name);
					if(te.image == null)
					{
						continue;
					}
					dComplete[n] = te;
				}
				
				ma.Add(te);

			}
			
			if(ma.Count == 0) {
				if(st)
				{
					DoBuildNow();
					return RequestUnFiltered(false);
				}
			}
			
			return ma;

		
		}

		/// <summary>
		/// Selects enabled tales in the given kingdom, with the same disk fallback and single
		/// rebuild retry.
		/// </summary>
		public List<CompleteTale> RequestKingDataList(TaleData.Kingdom kingdom, bool st= true)
		{
			var ma = new List<CompleteTale>();
			var k = new List<string>(dComplete.Keys);

			
			foreach(var n in k)
			{
				var te = dComplete[n]; 
				var tale = te.tale;
				if(!tale.use) continue; 
				
				if(te.image == null) {
					MonoBehaviour.print ("Skip for image:" + te.tale.title);
					te.image = ImagePersitance.LoadImg (te.tale.sys_name);
					if(te.image == null)
					{
						continue;
					}
					dComplete[n] = te;
				}
				
				if(te.tale.kingdom == kingdom)
				{
					ma.Add(te);
				}
			}
			
			if(ma.Count == 0) {
				if(st)
				{
					DoBuildNow();
					MonoBehaviour.print ("KD - " + dComplete.Count + " tlist" + taleList.Count + " Trans" + translatedValues.Count + " pIMg" + persistedImages.Count);
					return RequestKingDataList(kingdom,false);
				}
			}
			
			return ma;
			
			
		}
		
		/// <summary>
		/// In each language, the first entry that matches in any of the three columns wins; in
		/// Russian, for example, an English match returns that entry's rusValue. Unmatched text, or
		/// a language other than these three, logs an error and returns an empty string.
		/// </summary>
		public string TranslateString(string eng)
		{
			if(language == boots.Lang.English)
			{
				foreach (var v in translatedValues) {
					if(v.engValue == eng)
					{
						return v.engValue;
					}
					if(v.chiValue == eng)
					{
						return v.engValue;
					}
					if(v.rusValue == eng)
					{
						return v.engValue;
					}
				}
			}
			if(language == boots.Lang.Russian)
			{
				foreach (var v in translatedValues) {
					if(v.engValue == eng)
					{
						return v.rusValue;
					}
					if(v.chiValue == eng)
					{
						return v.rusValue;
					}
					if(v.rusValue == eng)
					{
						return v.rusValue;
					}
				}
			}
			if(language == boots.Lang.Chinese)
			{
				foreach (var v in translatedValues) {
					if(v.engValue == eng)
					{
						return v.chiValue;
					}
					if(v.rusValue == eng)
					{
						return v.chiValue;
					}
					if(v.chiValue == eng)
					{
						return v.chiValue;
					}
				}
			}
            
			Debug.LogError ("XX:" + eng);
			return string.Empty;
		}

		/// <summary>
		/// Replaces the whole PersistedImage entry with the matching sys_name by one holding the
		/// new sprite.
		/// </summary>
		void UpdateImage(string sys, Sprite sp)
		{
			int id = 0;
			for (int i = 0; i < persistedImages.Count; i++) {
				var im = persistedImages[i];
				if(im.sys_name == sys)
				{
					id = i;
					break;
				}
			}
			var pi = new PersistedImage () {
				image = sp,
				sys_name = sys
			};
			persistedImages [id] = pi;
		}


		/// <summary>
		/// Requests each image at one below its saved version, never below -1, and yields a frame
		/// between requests; the callback ignores the result.
		/// </summary>
		public IEnumerator LoadImages()
		{
			foreach (var pi in persistedImages) {
				
				ImagePersitance.GetImg (pi.sys_name, Mathf.Max (ImagePersitance.SavedVer (pi.sys_name) - 1, -1), spr =>{
				});
				yield return null;
			}

		}

		/// <summary>
		/// Downloads the tale list and requests the image at each enabled tale's imgVer, logging
		/// the title on arrival. It changes no instance state.
		/// </summary>
		public static void CheckImages()
		{
			JsonPersistance.BeginJsonDownload (lst => {

				foreach (var t in lst) {
					if(t.use)
					{
						ImagePersitance.GetImg(t.sys_name,t.imgVer, sp => {
							Debug.Log ("Img:" + t.title);
						});
					}
				}
				
			});
		}

	}
}
