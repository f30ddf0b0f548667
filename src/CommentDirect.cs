/*
 * On a button click, opens a store page for each platform enabled in the shared ProjectSettings,
 * then stores DoYouLoveUs as 1 in PlayerPrefs.
 */
using UnityEngine;

public class CommentDirect : MonoBehaviour
{
    private const string iosLnk = "itms-apps://itunes.apple.com/app/id";

    private const string gPlayLnk = "market://details?id=";

    public string Amazon;

    public void OnButtonClick()
    {
        var settings = ProjectSettings.Instance;

        // Each platform flag is checked on its own, so enabling two platforms opens two URLs in
        // one click.
        if (settings.forIos) Application.OpenURL(IosStore());
        if (settings.forAndroid) Application.OpenURL(gPlayLnk + settings.gPackageID);
        if (settings.forAmazon) Application.OpenURL(Amazon);

        PlayerPrefs.SetInt("DoYouLoveUs", 1);
    }

    private string IosStore()
    {
        var settings = ProjectSettings.Instance;
        // Uses iosStoreID when gameIsFull is set and iosStoreIDPackage otherwise; both are
        // appended to the same iOS app prefix.
        return ProjectSettings.Instance.gameIsFull ? iosLnk + settings.iosStoreID : iosLnk + settings.iosStoreIDPackage;
    }
}
