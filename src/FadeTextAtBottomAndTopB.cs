/*
 * Fades a text box's text and outline alpha by the object's world Y position. Below bottomFadeMaxY
 * the alpha rises from 0 at bottomFadeMinY, and above topFadeMinY it falls to 0 at topFadeMaxY;
 * elsewhere it is 1. OnEnable fetches the controller, Start caches the transform, and Update
 * applies the result.
 */
using UnityEngine;

public class FadeTextAtBottomAndTopB : MonoBehaviour {

	TextBoxController textBoxController;
	void Start () {
		cachedTransform = transform;
	}
	
	float lastAlphaValue = 1.0f;
	float cachedAlphaValue;
	Transform cachedTransform;
	public float topFadeMinY;
	public float topFadeMaxY;

	public float bottomFadeMinY;
	public float bottomFadeMaxY;

	float r,g,b, mat_r,mat_g,mat_b;
	bool colorsSet;

	// Update is called once per frame
	void Update () {
		if (cachedTransform.position.y < bottomFadeMaxY) {
			// Example: with bottomFadeMinY 0, bottomFadeMaxY 2 and y 1, alpha is (1 - 0) / (2 - 0)
			// = 0.5.
			cachedAlphaValue = (cachedTransform.position.y - bottomFadeMinY) / (bottomFadeMaxY - bottomFadeMinY);
			cachedAlphaValue = Mathf.Max (cachedAlphaValue, 0f);
		} else if (cachedTransform.position.y > topFadeMinY) {
				cachedAlphaValue = (topFadeMaxY - cachedTransform.position.y) / (topFadeMaxY - topFadeMinY);
			   cachedAlphaValue = Mathf.Max (cachedAlphaValue, 0f);
		} else
			cachedAlphaValue = 1f;

		// Colors are rebuilt and boxes refreshed only when alpha changed since last frame.
		if(cachedAlphaValue != lastAlphaValue) {
			textBoxController.textCol = new Color(textBoxController.textCol.r,
				textBoxController.textCol.g,
				textBoxController.textCol.b, 
				cachedAlphaValue);

			textBoxController.outlineCol = new Color(textBoxController.outlineCol.r,
				textBoxController.outlineCol.g,
				textBoxController.outlineCol.b, 
				cachedAlphaValue);
			textBoxController.RefreshTextBoxes();
		}
		
		lastAlphaValue = cachedAlphaValue;

	}

	void OnEnable(){
		textBoxController = GetComponent<TextBoxController>();
		// Seeding from the current text alpha means an unchanged alpha triggers no refresh on the
		// first frame.
		lastAlphaValue = textBoxController.textCol.a;
	}
}
