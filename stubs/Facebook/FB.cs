// Stand-in for the Facebook SDK for Unity (outside library): the members src/ calls. Nothing reaches Facebook:
// the player is not logged in unless a test says so (FB.TestLogIn), and a login request is answered "cancelled".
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
}

public static class FB
{
	static FB() { EngineHost.OnReset += Clear; }
	static void Clear() { IsInitialized = IsLoggedIn = false; }

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get; private set; }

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
}
