/*
 * Measures how long each page is viewed and reports it to analytics as a page turn with the
 * current language, labelled game when listed in gameList and story otherwise; it also reports a
 * page exit when the app loses focus.
 */
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using System;

namespace analytics {
	public class PageWatcher : MonoBehaviour {
		static public PageWatcher instance;
		public List<string> gameList = new List<string>();

		public static Subject<Unit> pageChanged = new Subject<Unit>();
		string pageViewing = string.Empty;
		string pageType = string.Empty;
		float time;
		boots.Lang usedLang;

		void Start () {
			PageEvents.instance.currentPage.Where(pname => pageViewing != pname).Subscribe(pageName => { 
				if (pageViewing == string.Empty) {
					pageViewing = pageName;
				}

				// Changes within 0.1 s are ignored: pageViewing and time stay as they are, so
				// elapsed time keeps counting toward the old page.
				if (time < 0.1f) {
					return;
				}
				
				string pageT = "story";
				if (gameList.Contains(pageViewing)) {
					pageT = "game";
				}

				AnalyticsEvents.PageTurn(pageViewing, Enum.GetName(typeof(boots.Lang), usedLang), time, pageT); 
				time = 0;
				pageViewing = pageName;
				pageType = pageT;
			}).AddTo(gameObject);

			LanguageEvents.instance.usingLang.Subscribe(lang => {
				usedLang = lang;
				pageChanged.OnNext(new Unit());
			}).AddTo(gameObject);
		}


		void Update() {
			time += Time.deltaTime;
		}
		

		void OnApplicationFocus( bool focusStatus) {
			if (!focusStatus) {
				AnalyticsEvents.PageExit(pageViewing, pageType, time);
			}
		}
	}
}
