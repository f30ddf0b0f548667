// Stand-in for the Facebook SDK for Unity (outside library): the members src/ calls. Nothing reaches Facebook:
// the player is not logged in unless a test says so (FB.TestLogIn), and a login request is answered "cancelled".
// Feed posts (only when logged in) and app activations are kept so that a test can read them.
using System.Collections.Generic;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isGameShown);
	public delegate void FacebookDelegate(FBResult result);
}

/// <summary>What a Facebook call answers: the response text, or an error.</summary>
public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
	/// <summary>A picture answered by a picture request; no call here answers one.</summary>
	public Texture2D Texture { get; private set; }
}

/// <summary>One feed post as the game asked for it.</summary>
public class FBFeed
{
	public string link, linkName, linkDescription;
}

public static class FB
{
	static FB() { EngineHost.OnReset += Clear; }
	static void Clear() { IsInitialized = IsLoggedIn = false; Feeds.Clear(); AppActivations = 0; }

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }
	/// <summary>Every feed post made since the engine's last reset, in order.</summary>
	public static readonly List<FBFeed> Feeds = new List<FBFeed>();
	/// <summary>How often the app reported itself activated (an install or a launch).</summary>
	public static int AppActivations { get; private set; }

	/// <summary>Test call: the player is logged in (or out) from now on.</summary>
	public static void TestLogIn(bool loggedIn) { IsLoggedIn = loggedIn; }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		IsInitialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	/// <summary>Asks the player to log in. Nobody is there to accept, so an earlier state stands and the
	/// answer says so.</summary>
	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("FB.Login " + scope + (IsLoggedIn ? ": logged in" : ": cancelled"));
		if (callback != null) callback(new FBResult(IsLoggedIn ? "{\"is_logged_in\":true}" : "{\"is_logged_in\":false,\"cancelled\":true}"));
	}

	/// <summary>Posts to the player's feed. Without a login Facebook refuses, and the answer says so.</summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FBResult result;
		if (!IsInitialized || !IsLoggedIn) result = new FBResult(null, IsInitialized ? "not logged in" : "FB.Init has not been called");
		else
		{
			Feeds.Add(new FBFeed { link = link, linkName = linkName, linkDescription = linkDescription });
			result = new FBResult("{\"id\":\"me_" + Feeds.Count + "\"}");
		}
		Debug.Log("FB.Feed " + linkName + ": " + (result.Error ?? result.Text));
		if (callback != null) callback(result);
	}

	/// <summary>Reports the app activated, as Facebook's install tracking counts it; needs FB.Init first.</summary>
	public static void ActivateApp()
	{
		if (!IsInitialized) { Debug.LogError("FB.ActivateApp before FB.Init"); return; }
		AppActivations++;
	}
}
