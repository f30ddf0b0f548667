/*
 * Language button that publishes its language to the shared usingLang stream and copies its own
 * flag sprite onto the target image. If both flags are set, both languages are published.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using boots;

public class ChangeLangEvent : MonoBehaviour {
	public bool eng, rus;
	public Image myLangImg, targetImg;

	public void UpdateLang () {
		if (eng)
			LanguageEvents.instance.usingLang.OnNext(Lang.English);
		if (rus)
			LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		ShowLang();
	}

	void Start () {
		// Because the subscription is disposed at once, only values the stream delivers during
		// Subscribe reach this handler.
		LanguageEvents.instance.usingLang.Subscribe(l => {
			if (l == Lang.English && eng)
				ShowLang();
			if (l == Lang.Russian && rus)
				ShowLang();
		}).Dispose();
	}

	void ShowLang () {
		targetImg.sprite = myLangImg.sprite;
	}
}
