/*
 * Captures screenshots when inspector flags are set. Start keeps lang and page updated from the
 * language and page streams, with the subscriptions disposed together with the gameObject. Update
 * checks the flags and clears each one. File names join forPlatform, page and, unless text is
 * hidden, the language name; sizeScale is passed to CaptureScreenshot.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;
using boots;

public class TakeScreenshot : MonoBehaviour {
    public bool noChinese = true;
	public bool noText = true;
	public bool takeShot;
	public string forPlatform;
	public string page;
	public int sizeScale;
	Lang lang;

	public bool takeShotInEachLang;

	public bool doing;

	// Use this for initialization
	void Start () {
	    LanguageEvents.instance.usingLang.Subscribe((l) => {
			this.lang = l;
		}).DisposeWith(this.gameObject);

		PageEvents.instance.currentPage.Subscribe((s) => {
			this.page = s; 
		}).DisposeWith(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	    if(takeShot) {
			takeShot = false;
			if(noText) {
				GameObject textObj = GameObject.Find("TBox");
				if(textObj != null)
					textObj.SetActive(false);

				// Waiting 0.2 s lets frames render with the TBox object hidden before the capture.
				Invoke("ShotNoText", .2f);
			}
			else
				Application.CaptureScreenshot(forPlatform + page + System.Enum.GetName(typeof(Lang), lang) + ".png", sizeScale);
		}

		if (takeShotInEachLang) {
			takeShotInEachLang = false;
			OneInEachLang();
		}
	}

	void OneInEachLang () {
		Invoke ("Eng", .2f);
		doing = true;
	}

	void Shot () {
		Application.CaptureScreenshot (forPlatform + page + System.Enum.GetName ( typeof(Lang), lang) + ".png", sizeScale);
	}
	void ShotNoText () {
		Application.CaptureScreenshot (forPlatform + page + ".png", sizeScale);
	}
	void Eng () {
		LanguageEvents.instance.usingLang.OnNext (boots.Lang.English);
		// Invoke calls methods by name, so renaming them breaks the chain. Timing from
		// OneInEachLang: English at 0.2 s with its shot at 0.4 s, then Russian at 0.6 s with its
		// shot at 0.8 s, then Chi at 1.0 s.
		Invoke ("Shot", .2f);
		Invoke ("Ru", .4f);
	}

	void Ru () {
		LanguageEvents.instance.usingLang.OnNext (boots.Lang.Russian);
		Invoke ("Shot", .2f);
		Invoke ("Chi", .4f);
	}

	void Chi () {
		if (!noChinese) {
			LanguageEvents.instance.usingLang.OnNext (boots.Lang.Chinese);
			Invoke ("Shot", .2f);
		}
		doing = false;
	}

	void OnPostRender () {
		if(takeShot) {
		}
	}


}
