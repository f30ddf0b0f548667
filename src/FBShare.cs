/*
 * Drives a Facebook feed-share button. Awake finds the button, keeps it disabled until the SDK is
 * initialised, and tracks the current language. ShareIt posts to the feed when the player is
 * logged in; otherwise it logs in and runs again from the login callback. The language picks
 * either the English or the Russian link name, caption and description, and each result is kept
 * only as text in lastResponse.
 */
using System.Collections.Generic;
using boots;
using notifyus;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class FBShare : MonoBehaviour
{
    public Button fbButton;

    private string FeedToId = string.Empty;

    public string FeedLink = "http://www.gamestudio.example/puss-boots/";

    public string FeedLinkName = "Puss In Boots";

    public string FeedLinkCaption = string.Empty;

    public string FeedLinkDescription = "puss Desc";

    public string FeedPicture = "url to image";

    private string FeedMediaSource = string.Empty;

    private string FeedActionName = string.Empty;

    private string FeedActionLink = string.Empty;

    private string FeedReference = string.Empty;

    
    /// <summary>
    /// These r-prefixed texts replace the English ones when the language is Russian; the link and
    /// picture are shared by both languages.
    /// </summary>
    public string rFeedLinkName = "Puss In Boots";

    public string rFeedLinkCaption = string.Empty;

    public string rFeedLinkDescription = "puss Desc";

    private bool IncludeFeedProperties;

    public bool ignoreLanguage;

    private Dictionary<string, string[]> FeedProperties = new Dictionary<string, string[]>();

    private Lang lang;
    private string lastResponse;
    private Texture2D lastResponseTexture;

    private bool fbInited;

    private void Awake()
    {
        if (fbButton == null)
        {
            fbButton = GetComponent<Button>();
        }

        // The button becomes clickable only once the SDK reports that it is initialised; if
        // initialisation finishes later, FBInited enables the button.
        fbButton.interactable = fbInited = FB.IsInitialized;

        if (!FB.IsInitialized)
        {
            FB.Init(FBInited);
        }

        // The default is English. With ignoreLanguage set, the subscription below is skipped and
        // English stays in use.
        lang = Lang.English;

        if (ignoreLanguage)
        {
            return;
        }

        // The subscription is tied to the game object, so language updates stop when the object is
        // destroyed.
        LanguageEvents.instance.usingLang.Subscribe(l => { lang = l; })
            .DisposeWith(gameObject);
    }

    private void FBInited()
    {
        fbInited = true;
        fbButton.interactable = true;
    }

    private void CallFBFeed()
    {
        Dictionary<string, string[]> properties = null;
        if (IncludeFeedProperties)
        {
            properties = FeedProperties;
        }

        // A language other than English or Russian posts nothing.
        if (lang == Lang.English)
        {
            CallEng();
        }

        if (lang == Lang.Russian)
        {
            CallRus();
        }
    }

    
    private void CallEng()
    {
        // Passes null for the properties argument and sends the result to Callback.
        FB.Feed(FeedToId, FeedLink, FeedLinkName,
            FeedLinkCaption, FeedLinkDescription, FeedPicture,
            FeedMediaSource, FeedActionName, FeedActionLink, FeedReference,            
            null, Callback);
    }

    
    private void CallRus()
    {
        FB.Feed(FeedToId, FeedLink, rFeedLinkName,
            rFeedLinkCaption, rFeedLinkDescription, FeedPicture,
            FeedMediaSource, FeedActionName, FeedActionLink, FeedReference,            
            null, Callback);
    }

    protected void Callback(FBResult result)
    {
        lastResponseTexture = null;
        // Checks the error first, then the text, then the texture, so an error message wins even
        // when text is also present.
        if (!string.IsNullOrEmpty(result.Error))
        {
            lastResponse = "Error Response:\n" + result.Error;            
        }
        else if (!string.IsNullOrEmpty(result.Text))
        {
            lastResponse = "Success Response:\n" + result.Text;            
        }
        else if (result.Texture != null)
        {
            lastResponseTexture = result.Texture;
            lastResponse = "Success Response: texture\n";            
        }
        else
        {
            lastResponse = "Empty Response\n";            
        }
    }

    public void ShareIt()
    {
        // Before initialisation finishes this returns silently, which matches the button still
        // being disabled.
        if (!fbInited)
        {
            return;
        }

        if (FB.IsLoggedIn)
        {
            CallFBFeed();
        }
        else
        {
            CallFBLogin();
        }
    }

    private void CallFBLogin()
    {
        FB.Login("public_profile,email,user_friends", LoginCallback);
    }

    private void LoginCallback(FBResult result)
    {
        // Tests Error against null only, while Callback also treats an empty string as no error.
        if (result.Error != null)
        {
            lastResponse = "Error Response:\n" + result.Error;
        }
        else if (!FB.IsLoggedIn)
        {
            lastResponse = "Login cancelled by Player";
        }
        else
        {
            lastResponse = "Login was successful!";
            // After a successful login, ShareIt sees FB.IsLoggedIn as true and goes straight to
            // CallFBFeed, so this can't loop back into another login.
            ShareIt();
        }
    }
}
