/*
 * Fetches a price string for this app's sysname from a web endpoint, stores it in ProjectSettings
 * and appends it to the listed text boxes, retrying every ten seconds on error. A language change
 * reapplies the text half a second later once a price exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UniRx;

namespace dynprice
{
	public class DynamicPriceLoader : MonoBehaviour
	{


	
		public static string _getprice = "https://prices.example/app_price/";



		public string mySysName = string.Empty;

		public string price;

		public List<TextBoxController> tList;

		public List<TextBoxController> tList2;

		void Awake ()
		{
			if(mySysName == string.Empty)
			{
				Debug.LogError("Dynamic Price Loader: Sysname is empty! prices will not be loaded until this is fixed.");
			}
			LanguageEvents.instance.usingLang.Subscribe(_ =>
			                                            {
				if(!string.IsNullOrEmpty(price)){
					Invoke("UpdateTlist", 0.5f);
				}
			}
			                                            );
		}

		// Use this for initialization
		IEnumerator Start ()
		{
			
			WWW www = new WWW(_getprice + mySysName);
			yield return www;
			if (string.IsNullOrEmpty( www.error)) {
				// The display form wraps the raw response, so "1.99" becomes " $1.99 USD".
				price = " $" + www.text + " USD";
				    
					print(price);
					ProjectSettings.Instance.purchasePrice = Convert.ToSingle(www.text, CultureInfo.InvariantCulture);
					print(ProjectSettings.Instance.purchasePrice);
				UpdateTlist();
				 
			} else {
				Invoke("Retry", 10);
			}


		}

		void Retry ()
		{
			StartCoroutine (Start ());
			print("Retry Price download");
		}


		void UpdateTlist()
		{
			foreach(TextBoxController a in tList)
			{
				// Appends the price to each box's content field, so it follows the base text.
				a.SetText(a.content + price);

			}

			
		}


	}
}
