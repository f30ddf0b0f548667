/*
 * Coloured overlay that slides in with the chosen carpet colour, then slides out and destroys
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using boots;

namespace carpet{
	public class AniMove : MonoBehaviour {
		bool moveOnce = false;
		RectTransform t;
		LTDescr desc;
		Color32 selected;
		CompositeDisposable garbage;
		Image img;

		void OnEnable() {
			garbage = new CompositeDisposable ();
			if (img == null) {
				img = GetComponent<Image> ();
			}
			// BehaviorSubject delivers its current value on subscribe, so selected is filled at
			// once. The image keeps its own alpha: 200,10,10 over alpha 185 gives 200,10,10,185.
			CarpetChanger.colorChange.Subscribe (c => {
				var clrOfImg = new Color32 {
					r=c.r,
					g=c.g,
					b=c.b,
					a = ((Color32)img.color).a
				};
				selected = clrOfImg;}).AddTo(garbage);
			PageLoader.prePhoto.Subscribe (_ => {Dest();}).AddTo(garbage);
		}

		void OnDisable() {
			// Ends both subscriptions made in OnEnable.
			if(garbage!=null)
				garbage.Dispose();
			if (desc != null) {
				LeanTween.cancel (gameObject);
			}
		}

		void ExecAni() {
			// The first call tints the image and tweens pivot y from 1.5 to 0.5 over one second.
			// Later calls tween it from 0.5 to -0.5 and destroy the object two seconds later.
			if(moveOnce) {
				LeanTween.cancel(gameObject);
				desc = LeanTween.value (gameObject, .5f, -.5f, 1).setOnUpdate (Pivot);
				Invoke ("Dest", 2);
			} else {
				img.color = selected;
				desc = LeanTween.value (gameObject, Pivot, 1.5f, .5f, 1);
			}
			moveOnce = true;
		}
		void Dest(){
			Destroy(gameObject);
		}

		void Pivot(float f){
			if(t==null)
				t = GetComponent<RectTransform>();
			t.pivot = new Vector2(0.5f, f);
		}

	}
}
