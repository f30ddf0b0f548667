/*
 * Fills a title and text body from inspector strings for the emitted language, updating on each
 * emission until the object is destroyed.
 */
namespace king
{
	using boots;
	using TMPro;
	using uFrame.MVVM.Bindings;
	using UniRx;
	using UnityEngine;

	public class InfoPageSet : MonoBehaviour
	{
		public string engInfo;
		public string engTitle;
		public string rusInfo;
		public string rusTitle;
		public string chiInfo;

		private Lang language;

		public TextMeshProUGUI title;
		public TextBoxController textBody;

		void Start()
		{
			LanguageEvents.instance.usingLang.Subscribe(lang =>
			{
				if (lang == Lang.English)
				{
					title.text = engTitle;
					textBody.SetText(engInfo);
				}
				else if (lang == Lang.Russian)
				{
					title.text = rusTitle;
					textBody.SetText(rusInfo);
				}
				else if (lang == Lang.Chinese)
				{
					// Chinese sets only the body; the title keeps whatever text it last had.
					textBody.SetText(chiInfo);
				}
				return;
			}).DisposeWith(gameObject);
		}
	}
}
