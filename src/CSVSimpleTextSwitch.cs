/*
 * Shows the localized text for Key in a TextBox and keeps it current. Awake caches components, and
 * Start applies the color overrides and subscribes to language changes. Each change looks up the
 * text, renders it, and can reposition the object vertically from the rendered bounds.
 */
using UnityEngine;

using boots;
using UniRx;
using uFrame.MVVM.Bindings;
using CatlikeCoding.TextBox;
using localizationtable;

[RequireComponent(typeof(OverrideTextBoxColor))]
[RequireComponent(typeof(TextBox))]
public class CSVSimpleTextSwitch : MonoBehaviour {

	Lang language;
	public string Key;
	TextBox mainTextObj;
	OverrideTextBoxColor textColor;
	
	Transform cachedTransform;
	
	public bool keepToBottom = false;
	public bool keepToCenter = false;
	public float centerBound = 0f;
	public float lowerBound = 0f;

	public bool hasOutline = true;
	
	public Color outlineColorOverride = new Color(1,1,1,1);
	public Color internalColorOverride = new Color(1,1,1,1);
	void Awake () {
		cachedTransform = transform;
		mainTextObj = GetComponent<TextBox>();
		textColor = GetComponent<OverrideTextBoxColor>();
	}
	
	void Start () {
		textColor.SetColor(internalColorOverride, outlineColorOverride);
		// The subscription lives as long as this GameObject, and each emitted language triggers a
		// refresh.
		LanguageEvents.instance.usingLang.Subscribe(ln => {language = ln; RefreshLanguage();}).DisposeWith(gameObject);
	}
	void Update () {
		
	}
	
	

	void RefreshLanguage()
	{
		mainTextObj.SetText(LocalizationTable.instance.GetLocalizedText(language, Key));
		mainTextObj.RenderText();
		if(keepToBottom)
		{
			Bounds b =mainTextObj.GetComponent<Renderer>().bounds;
			// Uses the full rendered height, so lowerBound 2 and height 3 give y 5.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, lowerBound + b.size.y, cachedTransform.localPosition.z);
		}
		else if(keepToCenter)
		{
			Bounds b = mainTextObj.GetComponent<Renderer>().bounds;
			// Uses half the height, so centerBound 2 and height 3 give y 3.5; keepToBottom wins if
			// both are set.
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, centerBound + b.extents.y, cachedTransform.localPosition.z);
		}
	}
	
	void OnEnable()
	{
	}
	void OnDisable()
	{
	}
}
