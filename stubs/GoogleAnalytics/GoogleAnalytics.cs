// Stand-in for the Google Analytics plugin for Unity (outside library): the members src/ calls. A hit is
// built field by field and, on Send, kept in GoogleAnalytics.Sent instead of going to Google.
using System.Collections.Generic;
using UnityEngine;

public enum GoogleAnalyticsHitType { APPVIEW, EVENT }

/// <summary>One hit as it was sent: its type and its fields ("screen name", "category", "action", "label").</summary>
public class GoogleAnalyticsHit
{
	public GoogleAnalyticsHitType type;
	public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
	public string this[string field] { get { string v; return fields.TryGetValue(field, out v) ? v : null; } }
}

/// <summary>The tracker: one hit at a time, begun by CreateHit and ended by Send.</summary>
public class GoogleAnalyticsClient
{
	GoogleAnalyticsHit hit;

	public void CreateHit(GoogleAnalyticsHitType type) { hit = new GoogleAnalyticsHit { type = type }; }
	public void SetScreenName(string name) { Set("screen name", name); }
	public void SetEventCategory(string category) { Set("category", category); }
	public void SetEventAction(string action) { Set("action", action); }
	public void SetEventLabel(string label) { Set("label", label); }

	void Set(string field, string value)
	{
		if (hit == null) throw new System.InvalidOperationException("GoogleAnalytics: CreateHit first");
		hit.fields[field] = value;
	}

	/// <summary>Sends the hit built since CreateHit; a second Send without a new hit sends nothing.</summary>
	public void Send()
	{
		if (hit == null) return;
		GoogleAnalytics.Sent.Add(hit);
		Debug.Log("GoogleAnalytics: " + hit.type + " " + string.Join(", ", hit.fields));
		hit = null;
	}
}

public static class GoogleAnalytics
{
	static GoogleAnalyticsClient client;
	static GoogleAnalytics() { EngineHost.OnReset += () => { Sent.Clear(); client = null; }; }

	/// <summary>Every hit sent since the engine's last reset, in order.</summary>
	public static readonly List<GoogleAnalyticsHit> Sent = new List<GoogleAnalyticsHit>();

	public static GoogleAnalyticsClient Client { get { return client ?? (client = new GoogleAnalyticsClient()); } }
}
