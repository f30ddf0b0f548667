// Stand-in for the AppsFlyer SDK for Unity (outside library): the members src/ calls. The dev key is kept;
// the install id is made once per install (kept in PlayerPrefs) the way the SDK makes its own.
using System;
using UnityEngine;

public static class AppsFlyer
{
	const string idPref = "AppsFlyer id";
	static AppsFlyer() { EngineHost.OnReset += () => DevKey = null; }

	/// <summary>The dev key the game set, or null.</summary>
	public static string DevKey { get; private set; }

	public static void setAppsFlyerKey(string key) { DevKey = key; }

	/// <summary>This install's id: a millisecond time and a random number, "1500000000000-1234567890123456789".
	/// Empty until the dev key is set, as the SDK has not started before that.</summary>
	public static string getAppsFlyerId()
	{
		if (string.IsNullOrEmpty(DevKey)) return string.Empty;
		string id = PlayerPrefs.GetString(idPref);
		if (id == string.Empty)
		{
			var r = new System.Random();
			id = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + (long)(r.NextDouble() * long.MaxValue);
			PlayerPrefs.SetString(idPref, id);
		}
		return id;
	}
}
