/*
 * Scrolls content vertically, either by moving this transform or by shifting a ClipBox viewport
 * offset, clamped to per-language limits. The language subscription picks the limits and whether
 * scrolling runs at all. A PageStartEvent starts automatic scrolling, and mouse drags scroll by
 * the pointer's world-space movement; in clip-box mode the listed TextBoxes re-render when the
 * offset changes.
 */
using UnityEngine;
using System.Collections.Generic;

using boots;
using CatlikeCoding.TextBox;
using CatlikeCoding.Clipping;
using UniRx;
using uFrame.MVVM.Bindings;
public class ScrollingText : MonoBehaviour {
	
	public bool enableEnglish = true;		
	public float miny_English;	
	public float maxy_English = 150;
	public bool enableRussian = true;	
	public float miny_Russian;
	public float maxy_Russian = 150;
	
	/// <summary>
	/// Set only by RefreshLanguage for English or Russian; any other language keeps the previous
	/// value.
	/// </summary>
	bool enabledForCurrent;
	Transform cachedTransform;
	//Touch vars
	bool swiping;
	Vector3 lastMousePosition;
	Camera uiCamera;
	public float defaultScrollSpeed = 3.5f;
	float miny, maxy;
	float startedSwipingY;
	bool scrolling;
	
	public bool stopOnFirstSwipe = false;
	public bool affectClipBoxOffsetFactor = false;
	public ClipBox clipBox;
	Vector2 lastClipBoxOffset;
	/// <summary>
	/// True once a drag has lasted a frame, so a drag's first frame only records the pointer
	/// instead of applying a jump from an old position.
	/// </summary>
	bool swipedLastFrame;
	public List<TextBox> textBoxesToReRender = new List<TextBox>();
	public bool adjustTextBoxesToClipBox = true;
	public float swipeScrollSpeedScale = 1.0f;
	Lang language;
	// Use this for initialization
	void Start () {
		cachedTransform = transform;
		uiCamera = Camera.main;
		LanguageEvents.instance.usingLang.Subscribe(ln => {language = ln; RefreshLanguage();}).DisposeWith(gameObject);
		
		if(clipBox)
		{
			lastClipBoxOffset = clipBox.ViewportOffsetFactor;
			if(adjustTextBoxesToClipBox)
			{
				// Reads clip smoothing from the first text box, so the list needs at least one
				// entry.
				float clipSmoothing = textBoxesToReRender[0].GetTextRenderer(0).GetComponent<Renderer>().material.GetFloat("_ClipSmoothing");
				foreach(TextBox t in textBoxesToReRender)
				{
					// Full content width minus the smoothing margin on each side, e.g. extents 10
					// and smoothing 1 give 18.
					t.width = (clipBox.ContentBounds.extends.x-clipSmoothing) * 2;
					t.RenderText();
				}
				
				
				float clipRange = clipBox.ClipBounds.extends.x * clipBox.transform.lossyScale.x;
				// Smoothing as a fraction of the scaled clip half-width, e.g. smoothing 1, scale 2
				// and range 20 give 0.1.
				float offset = clipSmoothing * clipBox.transform.lossyScale.x/ clipRange;
				clipBox.ViewportOffsetFactor = new Vector2(offset, clipBox.ViewportOffsetFactor.y);
			}
		}
	}
	void RefreshLanguage()
	{
		Debug.Log ("Refreshing Language!");
		if(language == Lang.English)
		{
			miny = miny_English;
			maxy = maxy_English;
			enabledForCurrent = enableEnglish;
			if(clipBox)
			{
				// A language switch resets the vertical offset to that language's lower limit.
				clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, miny);
			}
		}
		else if(language == Lang.Russian)
		{
			miny = miny_Russian;
			maxy = maxy_Russian;
			enabledForCurrent = enableRussian;
			if(clipBox)
			{
				clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, miny);
			}
		}
	}
	void OnPageStart(PageStartEvent e)
	{
		scrolling = true;
	}
	// Update is called once per frame
	void Update () {
		if(enabledForCurrent)
		{
			//Touch events
			if(swiping)
			{
				if(swipedLastFrame)
				{
					Vector3 currentMousePos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
					float difference = currentMousePos.y-lastMousePosition.y;
					if(affectClipBoxOffsetFactor && clipBox)
					{
						float clipRange = clipBox.ClipBounds.extends.y* clipBox.transform.lossyScale.y;
						if(clipRange != 0)
						{
							// Converts world movement into viewport fraction, e.g. a 2-unit drag
							// with range 20 adds 0.1; a zero range skips the move but clamping
							// still runs.
							clipBox.ViewportOffsetFactor += new Vector2(0, difference / clipRange);
						}
						if(clipBox.ViewportOffsetFactor.y > maxy)
						{
							clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, maxy);
						}
						if(clipBox.ViewportOffsetFactor.y < miny)
						{
							clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, miny);
						}
						// Re-renders only when the offset changed, so nothing re-renders while
						// held at a limit.
						if(clipBox.ViewportOffsetFactor != lastClipBoxOffset)
							foreach(TextBox t in textBoxesToReRender)
								t.RenderText();	
						lastClipBoxOffset = clipBox.ViewportOffsetFactor;
					}
					else
					{
						difference*=cachedTransform.localScale.y * swipeScrollSpeedScale;
						cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y + difference, cachedTransform.localPosition.z);
						ClampLocalPosition();
					}
				}
				swipedLastFrame = true;
				lastMousePosition = uiCamera.ScreenToWorldPoint(Input.mousePosition);
			}
			else
			{
				swipedLastFrame = false;
				if(scrolling)
				{
					if(affectClipBoxOffsetFactor && clipBox)
					{
						float clipRange = clipBox.ClipBounds.extends.y * clipBox.transform.lossyScale.y;
						if(clipRange != 0)
						{
							// Auto-scroll speed in world units per second becomes a fraction, e.g.
							// 3.5 with range 35 adds 0.1 per second.
							clipBox.ViewportOffsetFactor += new Vector2(0, defaultScrollSpeed * Time.deltaTime / clipRange);
						}
						if(clipBox.ViewportOffsetFactor.y > maxy)
						{
							clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, maxy);
						}
						if(clipBox.ViewportOffsetFactor.y < miny)
						{
							clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, miny);
						}
						if(clipBox.ViewportOffsetFactor != lastClipBoxOffset)
							foreach(TextBox t in textBoxesToReRender)
								t.RenderText();	
						lastClipBoxOffset = clipBox.ViewportOffsetFactor;
					}
					else
					{
						// This path divides by local scale and moves world position, then clamps
						// the local position.
						float scale =  defaultScrollSpeed * Time.deltaTime;
						scale /= cachedTransform.localScale.y;
						cachedTransform.position += new Vector3(0, scale,0);
						ClampLocalPosition();
					}
				}
			}
		}
	}
	/// <summary>
	/// Keeps local y within miny and maxy; if miny exceeds maxy, the later check wins and y ends at
	/// miny.
	/// </summary>
	void ClampLocalPosition()
	{
		if(cachedTransform.localPosition.y > maxy)
		{
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, maxy, cachedTransform.localPosition.z);
		}
		if(cachedTransform.localPosition.y < miny)
		{
			cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, miny, cachedTransform.localPosition.z);
		}
	}
	void OnMouseUp() {
        if(swiping)
		{
        	swiping = false;
		}
    }
    void OnMouseDown() {
    	print ("clicked");
		startedSwipingY = cachedTransform.position.y;
    	swiping = true;
		if(stopOnFirstSwipe)
		{
			scrolling = false;
		}
    }
	
	/// <summary>
	/// Lerps by amount per second, but switches to a fixed step of four times that when the lerp
	/// step is shorter.
	/// </summary>
	Vector3 CapLerp(Vector3 current, Vector3 target, float amount)
	{
		Vector3 result = Vector3.Lerp(current, target, amount * Time.deltaTime);
		if(Vector3.Distance(current, result) < amount*4.0f * Time.deltaTime)
			return Vector3.MoveTowards(current, target, amount*4.0f*Time.deltaTime);
		return result;
			
	}
	
	void OnEnable()
	{
		Events.instance.AddListener<PageStartEvent>(OnPageStart);
	}
	void OnDisable()
	{
		Events.instance.RemoveListener<PageStartEvent>(OnPageStart);
	}
}
