using UnityEngine;
using Xunit;

public class PurchaseTests : EngineTest
{
	// ProjectSettings keeps its loaded instance in a static: dropping it makes the next test load a fresh one.
	public override void Dispose() { Object.DestroyImmediate(ProjectSettings.Instance); base.Dispose(); }

	[Fact]
	public void RateButtonOpensTheStorePageAndRemembersTheRating()
	{
		ProjectSettings settings = ProjectSettings.Instance;
		settings.forAndroid = true;
		settings.gPackageID = "com.example.book";
		CommentDirect rate = new GameObject("Rate").AddComponent<CommentDirect>();
		EngineHost.Step();

		rate.OnButtonClick();
		Assert.Equal(new[] { "market://details?id=com.example.book" }, EngineHost.OpenedUrls);
		Assert.Equal(1, PlayerPrefs.GetInt("DoYouLoveUs"));
	}
}
