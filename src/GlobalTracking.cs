/*
 * Sends Google Analytics app-view hits when the current page or viewed menu page changes, and an
 * event hit for each language reported, mirroring page names into two static fields.
 */
using UnityEngine;
using UniRx;
using System;

public class GlobalTracking : MonoBehaviour {
	public static string lastPage = string.Empty;
	public static string currentPage = string.Empty;


	void Start () {
		PageEvents.instance.currentPage.Subscribe(p => {
			var gaClient = GoogleAnalytics.Client;
			gaClient.CreateHit(GoogleAnalyticsHitType.APPVIEW);
			gaClient.SetScreenName(p);
			// A page change sets both fields, but a menu page view below updates only currentPage,
			// so lastPage keeps the last non-menu page.
			lastPage = p;
			currentPage = p;
			gaClient.Send();
		});
		
		MenuEvents.instance.menuOpenState.Where(b => !b).Subscribe(_ => {
		});

		MenuEvents.instance.viewingMenuPage.Subscribe(p => {
			var gaClient = GoogleAnalytics.Client;
			gaClient.CreateHit(GoogleAnalyticsHitType.APPVIEW);
			gaClient.SetScreenName(p);

			gaClient.Send();
			currentPage = p;
		});

		LanguageEvents.instance.usingLang.Subscribe(lan => {
			var gaClient = GoogleAnalytics.Client;
			gaClient.CreateHit(GoogleAnalyticsHitType.EVENT);
			gaClient.SetEventCategory("Language");
			gaClient.SetEventAction("Using Language");
			gaClient.SetEventLabel(Enum.GetName(typeof(boots.Lang), lan));
			gaClient.Send();
		}); 



	}
}
