using System.Collections.Generic;
using UnityEngine;
using boots;
using CatlikeCoding.TextBox;
using CatlikeCoding.Clipping;

/// <summary>
/// Shows one text on its TextBoxes (for example a main box and an outline box): in the Chinese style
/// collection for Chinese text and in each box's own collection otherwise, with textCol and outlineCol,
/// scrolled through an optional ClipBox by offsetScroll.
/// </summary>
public class TextBoxController : MonoBehaviour
{
	/// <summary>The text the boxes show, in the language chosen now once a CSVSimpleTextSwitch has set it.</summary>
	public string content
	{
		get { Init(); return textBoxes.Count > 0 ? textBoxes[0].text : string.Empty; }
		set { SetText(value); }
	}
	public List<TextBox> textBoxes = new List<TextBox>();
	public TextStyleCollection chineseStyles;
	public Color textCol = Color.white;
	public Color outlineCol = Color.black;
	public ClipBox clipBox;
	public float offsetScroll;

	List<TextStyleCollection> ownStyles;
	bool following;
	Vector3 followOffset;

	void Start()
	{
		UpdateView(offsetScroll);
		if (!string.IsNullOrEmpty(content))
			UpdateTextDuringPlay();
	}

	/// <summary>Shows content, after a caller has changed it (a score, a price).</summary>
	public void UpdateTextDuringPlay()
	{
		SetText(content);
	}

	/// <summary>Shows text in the language chosen now.</summary>
	public void SetText(string text)
	{
		SetLangToDispaly(LanguageEvents.instance.usingLang.Value, text);
	}

	/// <summary>Shows text that is written in lang, in that language's style collection.</summary>
	public void SetLangToDispaly(Lang lang, string text)
	{
		Init();
		for (int i = 0; i < textBoxes.Count; i++)
		{
			if (lang == Lang.Chinese && chineseStyles)
				textBoxes[i].styleCollection = chineseStyles;
			else if (ownStyles[i])
				textBoxes[i].styleCollection = ownStyles[i];
			textBoxes[i].SetText(text);
		}
		RefreshTextBoxes();
	}

	/// <summary>Applies textCol and outlineCol and lays the boxes out again.</summary>
	public void RefreshTextBoxes()
	{
		Init();
		foreach (TextBox box in textBoxes)
		{
			box.styleCollection.styles[0].color = textCol;
			box.GetTextRenderer(0).GetComponent<Renderer>().material.SetColor("_OutlineColor", outlineCol);
			box.RenderText();
		}
	}

	/// <summary>Scrolls the text to offset (the clip box's vertical viewport offset).</summary>
	public void UpdateView(float offset)
	{
		offsetScroll = offset;
		if (clipBox)
			clipBox.ViewportOffsetFactor = new Vector2(clipBox.ViewportOffsetFactor.x, offset);
		RefreshTextBoxes();
	}

	/// <summary>Keeps the text where it first stood relative to anchor, shown with the given opacity (0 to 1).</summary>
	public void UpdateView(Vector3 anchor, float opacity)
	{
		if (!following)
		{
			followOffset = transform.position - anchor;
			following = true;
		}
		transform.position = anchor + followOffset;
		textCol.a = opacity;
		outlineCol.a = opacity;
		RefreshTextBoxes();
	}

	/// <summary>Finds the boxes (children when none are given) and gives each its own copy of its styles.</summary>
	void Init()
	{
		if (ownStyles != null)
			return;
		if (textBoxes.Count == 0)
			textBoxes.AddRange(GetComponentsInChildren<TextBox>());
		ownStyles = new List<TextStyleCollection>();
		foreach (TextBox box in textBoxes)
		{
			if (box.styleCollection)
				box.styleCollection = Instantiate(box.styleCollection);
			ownStyles.Add(box.styleCollection);
		}
		if (chineseStyles)
			chineseStyles = Instantiate(chineseStyles);
	}
}
