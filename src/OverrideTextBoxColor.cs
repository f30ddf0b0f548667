using UnityEngine;
using System;
using UniRx;
using CatlikeCoding.TextBox;

//To be attached to the Title Page Text Object in the Title Page.
//This script is used to change the color of the text at runtime from other scripts.
//Provide access to the rest of the MainText script, for other uses.
[RequireComponent (typeof(TextBox))]
public class OverrideTextBoxColor : MonoBehaviour {

	//Preload to the main text object that will be set with the language-appropriate text from the CSV
	TextBox mainTextObj;
	public bool useTheseOverrides;
	public TextBox textBox
	{
		get { return mainTextObj; }
	}
	public void Awake () {
		if (!mainTextObj)
		{
			mainTextObj = GetComponent<TextBox>();
			// Clones the shared style collection so colour changes here leave other TextBoxes
			// using the same asset untouched. The null check keeps a repeated Awake call from
			// cloning again.
			mainTextObj.styleCollection = Instantiate<TextStyleCollection>(mainTextObj.styleCollection);
		}
	}
	/// <summary>
	/// Raised at the end of every setter, after the text has been re-rendered.
	/// </summary>
	public event ColorSetEvent colorSetEvent;
	void InvokeSetColor()
	{
		if(colorSetEvent!=null)
		{
			colorSetEvent();
		}
	}
	//Getters
	public UnityEngine.Color GetColor()
	{
		// Style 0 and renderer 0 hold the main text; index 1 holds the first character.
		return mainTextObj.styleCollection.styles[0].color;
	}
	public UnityEngine.Color GetFirstCharColor()
	{
		return mainTextObj.styleCollection.styles[1].color;
	}
	
	public UnityEngine.Color GetOutlineColor()
	{
		// Outline colour lives on the renderer's material under _OutlineColor, not in the style.
		// Renderer.material is a per-renderer instance, so changes affect this text only.
		return mainTextObj.GetTextRenderer(0).GetComponent<Renderer>().material.GetColor("_OutlineColor");
	}
	public UnityEngine.Color GetFirstCharOutlineColor()
	{
		// Needs a second text renderer. SetColorAll is the only method here that checks
		// TextRendererCount.
		return mainTextObj.GetTextRenderer(1).GetComponent<Renderer>().material.GetColor("_OutlineColor");
	}
	
	//Setters
	public void SetColor(Color mainColor)
	{
		mainTextObj.styleCollection.styles[0].color = mainColor;
		// Re-render so the style change shows before listeners are told.
		mainTextObj.RenderText();
		InvokeSetColor();
	}
	public void SetFirstCharacterColor(Color mainColor, Color outlineColor)
	{
		mainTextObj.GetTextRenderer(1).GetComponent<Renderer>().material.SetColor("_OutlineColor", outlineColor);
		mainTextObj.styleCollection.styles[1].color = mainColor;
		
		mainTextObj.RenderText();
		InvokeSetColor();
	}
	public void SetColor(Color mainColor, Color outlineColor)
	{
		mainTextObj.GetTextRenderer(0).GetComponent<Renderer>().material.SetColor("_OutlineColor",outlineColor);
		mainTextObj.styleCollection.styles[0].color = mainColor;
		
		mainTextObj.RenderText();
		InvokeSetColor();
	}
	
	public void SetColorAll(Color mainColor, Color outlineColor, Color firstCharMainColor, Color firstCharOutlineColor)
	{
		mainTextObj.GetTextRenderer(0).GetComponent<Renderer>().material.SetColor("_OutlineColor",outlineColor);
		mainTextObj.styleCollection.styles[0].color = mainColor;
		// First-character colours apply only when a second renderer exists; otherwise they are
		// ignored.
		if(mainTextObj.TextRendererCount > 1)
		{
			mainTextObj.GetTextRenderer(1).GetComponent<Renderer>().material.SetColor("_OutlineColor", firstCharOutlineColor);
			mainTextObj.styleCollection.styles[1].color = firstCharMainColor;
		}
		mainTextObj.RenderText();
		InvokeSetColor();
	}
}
