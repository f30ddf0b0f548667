using boots;
using localizationtable;
using UnityEngine;
using Xunit;

public class TextTests : EngineTest
{
	const string Csv = "Key,English,Russian,Chinese\nhello,Hello,Привет,你好\nbye,\"Bye, then\",Пока,再见\n";

	/// <summary>A LocalizationTable as a scene holds it: its csv is set before it wakes.</summary>
	static LocalizationTable Table()
	{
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
		Assert.Equal("Hello", table.GetLocalizedText(Lang.English, "hello"));
		Assert.Equal("Привет", table.GetLocalizedText(Lang.Russian, "hello"));
		Assert.Equal("Bye, then", table.GetLocalizedText(Lang.English, "bye"));
		Assert.Equal("Пока", table.GetLocalizedText(Lang.Russian, "bye"));
		Assert.Equal("再见", table.GetLocalizedText(Lang.Chinese, "bye"));
	}
}
