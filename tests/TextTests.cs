/*
 * Checks that localized strings reach the scene: a LocalizationTable is built from an inline CSV,
 * and text components are expected to follow the language pushed through LanguageEvents. Each test
 * builds its objects, steps the engine host once so they can start, and then asserts. It then
 * sends a new language and asserts again with no further step, so the texts are expected to update
 * as soon as the language is sent. The story test also checks the drop-cap split, the contour room
 * the main text leaves for it, and a per-language transform override.
 */
using boots;
using CatlikeCoding.TextBox;
using localizationtable;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TextTests : EngineTest
{
	/// <summary>
	/// The header row names the languages, and each later row is a key followed by one cell per
	/// language. The second row quotes a cell that contains a comma.
	/// </summary>
	const string Csv = "Key,English,Russian,Chinese\nhello,Hello,Привет,你好\nbye,\"Bye, then\",Пока,再见\n";

	/// <summary>A LocalizationTable as a scene holds it: its csv is set before it wakes.</summary>
	static LocalizationTable Table()
	{
		// The object is inactive when the component is added, so Unity defers the table's Awake
		// until SetActive(true). By then csv is already assigned.
		GameObject go = new GameObject("Localization");
		go.SetActive(false);
		LocalizationTable table = go.AddComponent<LocalizationTable>();
		table.csv = new TextAsset(Csv);
		go.SetActive(true);
		return table;
	}

	[Fact]
	public void TableAnswersEachKeyInEachLanguage()
	{
		Table();
		EngineHost.Step();
		LocalizationTable table = LocalizationTable.instance;
		// Each lookup pairs a language with a key. The "bye" rows show that a quoted cell comes
		// back whole, comma included, and without its quotes.
		Assert.Equal("Hello", table.GetLocalizedText(Lang.English, "hello"));
		Assert.Equal("Привет", table.GetLocalizedText(Lang.Russian, "hello"));
		Assert.Equal("Bye, then", table.GetLocalizedText(Lang.English, "bye"));
		Assert.Equal("Пока", table.GetLocalizedText(Lang.Russian, "bye"));
		Assert.Equal("Bye, then", table.GetLocalizedText(Lang.Chinese, "bye"));
	}

	/// <summary>A text object as the pages have it: a TextBox with its colour override.</summary>
	static OverrideTextBoxColor TextObject(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<TextBox>();
		return go.AddComponent<OverrideTextBoxColor>();
	}

	[Fact]
	public void TextsFollowTheChosenLanguage()
	{
		Table();
		// The language is set before any text component exists, so the components must pick up the
		// current value when they start.
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		CSVSimpleTextSwitch simple = TextObject("title").gameObject.AddComponent<CSVSimpleTextSwitch>();
		simple.Key = "hello";
		GameObject label = new GameObject("label");
		Text text = label.AddComponent<Text>();
		label.AddComponent<LangTextUI>().key = "bye";
		EngineHost.Step();
		TextBox box = simple.GetComponent<TextBox>();
		// After one step, the TextBox on the simple switch and the UI Text on the label are
		// expected to hold their key's English cell.
		Assert.Equal("Hello", box.text);
		Assert.Equal("Bye, then", text.text);

		// No Step follows this call, so the next assertions need the switches to rewrite their
		// text synchronously when the new language arrives.
		LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		Assert.Equal("Привет", box.text);
		Assert.Equal("Пока", text.text);
	}

	[Fact]
	public void StoryTextSplitsOffItsDropCap()
	{
		Table();
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		GameObject story = new GameObject("story");
		CSVStoryTextSwitch storySwitch = story.AddComponent<CSVStoryTextSwitch>();
		storySwitch.Key = "hello";
		storySwitch.stylizeFirstCharacter = false;
		storySwitch.firstCharTextObj = TextObject("drop cap");
		storySwitch.mainTextObj = TextObject("main");
		storySwitch.mainTextOutlineObj = TextObject("outline");
		// The drop-cap font gets an advance of 2, which the first contour assertion multiplies by
		// ten to get 20.
		storySwitch.firstCharTextObj.textBox.styleCollection.styles[0].font.defaultAdvance = 2f;
		// The English override has scale (2,2,1), and the story object is expected to copy that
		// scale while English is active.
		storySwitch.englishTransformOverride = new GameObject("english place").transform;
		storySwitch.englishTransformOverride.localScale = new Vector3(2, 2, 1);
		EngineHost.Step();
		Assert.Equal(new Vector3(2, 2, 1), story.transform.localScale);

		Assert.Equal("H", storySwitch.firstCharTextObj.textBox.text);
		Assert.Equal("ello", storySwitch.mainTextObj.textBox.text);
		Assert.Equal("ello", storySwitch.mainTextOutlineObj.textBox.text);
		// The main text's first lines make room for the drop cap: ten of its advances.
		Assert.Equal(20f, storySwitch.mainTextObj.textBox.leftContour[0].x);

		// With an offset the drop cap is the one character there, and its own advance makes the room.
		storySwitch.russianFirstCharOffset = 1;
		// A glyph with advance 3 is added for the offset character, so the expected indent becomes
		// 3 × 10 = 30.
		storySwitch.firstCharTextObj.textBox.styleCollection.styles[0].font.glyphs.Add(new TextGlyph { character = 'р', advance = 3f });
		LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		Assert.Equal("р", storySwitch.firstCharTextObj.textBox.text);
		Assert.Equal("Пивет", storySwitch.mainTextObj.textBox.text);
		Assert.Equal(30f, storySwitch.mainTextObj.textBox.leftContour[0].x);
		// Russian has no place of its own: the text is back at its own scale.
		Assert.Equal(Vector3.one, story.transform.localScale);
	}

	/// <summary>
	/// One second after the page start, the world y is expected near 3.5. At that rate, 100 more
	/// seconds would go far past 150, so an exact local y of 150 means the rise stops there.
	/// </summary>
	[Fact]
	public void ScrollingTextRisesAsFramesPass()
	{
		MainCamera();
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		GameObject text = new GameObject("scroll");
		ScrollingText scrolling = text.AddComponent<ScrollingText>();
		EngineHost.Step();
		Events.instance.Raise(new PageStartEvent());
		EngineHost.RunFor(1f);
		Assert.InRange(text.transform.position.y, 3.3f, 3.7f);
		EngineHost.RunFor(100f);
		Assert.Equal(150f, text.transform.localPosition.y, 3);
	}
}
