/*
 * Shows one tale's image as a tile and, when the snapped index matches its own index, grows it,
 * enables its collider and pushes its localized description, system name, data and store link to
 * InfoDisplay's event subjects. Other tiles shrink to 0.7 scale and lose their collider. A
 * language change republishes the text only on the selected tile.
 */
namespace king
{
	using boots;
	using UnityEngine;
	using UnityEngine.UI;

	using uFrame.MVVM.Bindings;
	using UniRx;

	public class PromoTile : MonoBehaviour
	{
		private CompleteTale _data;


		public int index;
		public int selectedIndex;

		private Lang language;

		public Image img;
		public BoxCollider2D box;
		float scale = 0.7f;

		public CompleteTale data
		{
			set
			{
				_data = value;
				ShowData();
			}

			get
			{
				return _data;
			}
		}

		void Start()
		{
			LanguageEvents.instance.usingLang.Subscribe(lang =>
			{
				language = lang;
				if (index == selectedIndex)
				{
					InfoDisplay.evt.textUpdate.OnNext(LangSwitch(data.tale.desc, data.tale.ruDesc, data.tale.chiDesc));
					InfoDisplay.evt.sysUpdate.OnNext(data.tale.sys_name);
					InfoDisplay.evt.dataUpdate.OnNext(data);
				}
			}).DisposeWith(gameObject);
		}

		void ShowData()
		{
			img.sprite = data.image;

			SnapPosition.indexSelected.Subscribe(i =>
			{
				selectedIndex = i;
				if (i == index)
				{
					LeanTween.scale(gameObject, new Vector3(1, 1, 1), 0.4f);
					box.enabled = true;
					InfoDisplay.evt.textUpdate.OnNext(LangSwitch(data.tale.desc, data.tale.ruDesc, data.tale.chiDesc));
					InfoDisplay.evt.sysUpdate.OnNext(data.tale.sys_name);
					InfoDisplay.evt.dataUpdate.OnNext(data);

					string url = data.tale.urlGplay;

					InfoDisplay.evt.urlUpdate.OnNext(url);
				}
				else
				{
					LeanTween.scale(gameObject, new Vector3(scale, scale, scale), 0.4f);
					box.enabled = false;
				}
				return;
			}).DisposeWith(gameObject);
		}

		private InfoDisplay.LocalizedString LangSwitch(string eng, string rus, string chi)
		{
			// Chinese with a null or empty Chinese text falls back to English, tagged English; any
			// language besides Chinese or English yields Russian.
			if (language == Lang.Chinese)
			{
				if (string.IsNullOrEmpty(chi))
				{
					return new InfoDisplay.LocalizedString(Lang.English, eng);
				}
				return new InfoDisplay.LocalizedString(Lang.Chinese, chi);
			}
			else if (language == Lang.English)
				return new InfoDisplay.LocalizedString(Lang.English, eng);
			else
				return new InfoDisplay.LocalizedString(Lang.Russian, rus);
		}

		public void InstallClick()
		{
			InfoDisplay.evt.installClicked.OnNext(new Unit());
			print("Clickeder");
		}
	}
}
