/*
 * Shows a kingdom title in one of two text fields chosen by the current language, fades the
 * panel's canvas group in or out, and forwards button presses to a screen change with a fixed
 * kingdom.
 */
namespace king
{
	using System;
	using boots;
	using TMPro;
	using uFrame.MVVM.Bindings;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;

	public class InfoKingdom : MonoBehaviour
	{
		public TextMeshProUGUI textTitle;
		public TextMeshProUGUI ChiTitle;

		LTDescr tween;
		public CanvasGroup canvasGroup;
		public ScreenChange change;
		public TaleData.Kingdom s;
		public void SetText(TaleData.Kingdom text)
		{
			if (CrossDataControll.instance == null)
			{
				return;
			}
			if (CrossDataControll.instance.language == Lang.Chinese)
			{
				textTitle.gameObject.SetActive(false);
				ChiTitle.gameObject.SetActive(true);
				ChiTitle.text = CrossDataControll.instance.GetKingdomText(text);
			}
			else
			{
				textTitle.gameObject.SetActive(true);
				ChiTitle.gameObject.SetActive(false);
				textTitle.text = CrossDataControll.instance.GetKingdomText(text);
			}
		}

		void Awake()
		{
			// Each language emission re-applies the stored kingdom s, so s must be set before a
			// switch for the title to follow it.
			LanguageEvents.instance.usingLang.Subscribe(l =>
			{
				SetText(s);
			}).DisposeWith(gameObject);
		}

		public void TransGF()
		{
			change.TransToInKing(TaleData.Kingdom.GreatFeats);
		}

		public void TransHeart()
		{
			change.TransToInKing(TaleData.Kingdom.Heart);
		}

		public void TransCommit()
		{
			change.TransToInKing(TaleData.Kingdom.Commitment);
		}

		public void Animate(float from, float to)
		{
			// Cancelling the running tween first keeps two tweens from writing alpha at once.
			if (tween != null)
			{
				LeanTween.cancel(tween.id);
			}
			tween = LeanTween.value(gameObject, from, to, 0.5f).setOnUpdate(CgroupUpdate).setOnComplete(AnimDone);
		}

		private void CgroupUpdate(float f)
		{
			canvasGroup.alpha = f;
		}

		private void AnimDone()
		{
			// A fade ending at 0 hides the object, while one ending at 1 leaves it active.
			if (canvasGroup.alpha < 0.9f)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
