/*
 * Fades a text box's fill and outline colors according to its world Y position. Between the two
 * bands the text is fully opaque, and inside a band it fades linearly toward that band's outer
 * edge. It waits for OverrideTextBoxColor's color-set event to capture the base colors, and Update
 * does nothing until then. After that, each Update rewrites only the alpha, and only when the
 * alpha differs from the last frame's value.
 */
using UnityEngine;

[RequireComponent(typeof(OverrideTextBoxColor))]
public class FadeTextAtBottomAndTop : MonoBehaviour {

	private OverrideTextBoxColor textColor;

	private float lastAlphaValue = 1.0f;
	private float cachedAlphaValue = 0.0f;

	private Renderer cachedRenderer = null;
	private Transform cachedTransform = null;

	public float topFadeMinY = 0f;
	public float topFadeMaxY = 0f;

	public float bottomFadeMinY = 0f;
	public float bottomFadeMaxY = 0f;

	private	float	r, g, b, mat_r, mat_g, mat_b;
	private	bool	colorsSet = false;

	void Start()
	{
		cachedTransform = transform;
	}

	void OnSetColors()
	{

		Color topColor = textColor.GetColor();
		Color outlineColor = textColor.GetOutlineColor();
		
		r = topColor.r;
		g = topColor.g;
		b = topColor.b;

		mat_r = outlineColor.r;
		mat_g = outlineColor.g;
		mat_b = outlineColor.b;
		
		
		colorsSet = true;
	}

	void Update() {

		if(colorsSet)
		{
			// Below bottomFadeMaxY, alpha is (y - bottomFadeMinY) / (bottomFadeMaxY -
			// bottomFadeMinY), floored at 0; for example, min 0, max 2 and y 1 give 0.5.
			if (cachedTransform.position.y < bottomFadeMaxY) {
				cachedAlphaValue = cachedTransform.position.y - bottomFadeMinY;
				cachedAlphaValue /= bottomFadeMaxY - bottomFadeMinY;
				cachedAlphaValue = Mathf.Max (cachedAlphaValue, 0.0f);
			} else {
				if (cachedTransform.position.y > topFadeMinY) {
					// This mirrors the bottom band: alpha grows from 0 at topFadeMaxY as y drops
					// toward topFadeMinY.
					cachedAlphaValue = topFadeMaxY - cachedTransform.position.y;
					cachedAlphaValue /= (topFadeMaxY - topFadeMinY);
					cachedAlphaValue = Mathf.Max (cachedAlphaValue, 0.0f);
				} else {
					cachedAlphaValue = 1.0f;
				}
			}



			// Only update this object if the value needs to change to save some cycles.
			if (cachedAlphaValue != lastAlphaValue) {
	
				textColor.SetColor(new Color(r, g, b, cachedAlphaValue), new Color(mat_r, mat_g, mat_b, cachedAlphaValue));
			}
			lastAlphaValue = cachedAlphaValue;
		}
	}

	void OnEnable()
	{
		textColor = GetComponent<OverrideTextBoxColor>();

		textColor.colorSetEvent += OnSetColors;
	}

}
