/*
 * Builds one masked UI object per sprite in listToGen, each with a tinted overlay child animated
 * by AniMove.
 */
using UnityEngine;
using System.Collections.Generic;

namespace carpet{
	public class ColorSet {
		public Sprite sprite;
		public RectTransform colorMask;
		public UnityEngine.UI.Image render;
	}

	public class CarpetManager : MonoBehaviour {
		public List<Sprite> listToGen = new List<Sprite>();
		public List<ColorSet> generatedList = new List<ColorSet>();
		/// <summary>
		/// A UI Image and Mask clip the child to the sprite. A hidden SpriteRenderer carries the
		/// sprite, so the PolygonCollider2D added after it takes the sprite's outline.
		/// </summary>
		public void GenSprites(){
			generatedList = new List<ColorSet>();
			foreach (Sprite definition in listToGen) {
				GameObject go = new GameObject (definition.name);
				go.transform.SetParent (transform);
				go.transform.localScale = Vector2.one;
				SetImage (definition, go);

				go.EnsureComponentB<UnityEngine.UI.Mask>();

				UnityEngine.SpriteRenderer rend = go.EnsureComponentB<UnityEngine.SpriteRenderer>();
				rend.sprite = definition;
				go.EnsureComponentB<PolygonCollider2D>();
				rend.enabled = false;

				// The overlay has no sprite, so SetImage tints it and fits it to the parent;
				// ColorOnClick receives it as origin.
				GameObject clrTemp = new GameObject ("ColorTempl");
				clrTemp.transform.SetParent (go.transform);
				clrTemp.transform.localScale = Vector2.one;
				RectTransform rT = clrTemp.GetComponent<RectTransform> ();

				SetImage (null, clrTemp);
				clrTemp.transform.localPosition = (Vector2.zero);
				clrTemp.EnsureComponentB<AniMove> ();
				go.EnsureComponentB<ColorOnClick> ().origin = clrTemp;
			}
		}

		void SetImage(Sprite s, GameObject host){
			UnityEngine.UI.Image actuall = host.EnsureComponentB<UnityEngine.UI.Image> ();
			actuall.sprite = s;
			actuall.preserveAspect = true;
			actuall.SetNativeSize ();
			// Only spriteless images are set to alpha 185, anchored along the parent's bottom edge
			// and sized to the parent. Sprite images keep their native size and aspect.
			if (s == null) {
				var bfr = (Color32)actuall.color;
				actuall.color = new Color32 (bfr.r, bfr.g, bfr.b, 185);
				RectTransform rT = actuall.rectTransform;

				rT.anchorMin = Vector2.zero;
				rT.anchorMax = new Vector2(1f, 0f);
				RectTransform parentRect = actuall.transform.parent.gameObject.GetComponent<RectTransform>();
				rT.SetSize(parentRect.GetSize());
			}
		}
	}
}
