// Stand-in for the GameAnalytics SDK for Unity (outside library): the members src/ calls. Nothing is sent
// anywhere; each event is kept in GameAnalytics.Sent so that a test can read it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public class GA_Progression
	{
		public enum GAProgressionStatus { GAProgressionStatusComplete }
	}

	/// <summary>One progression event as it was sent.</summary>
	public class GAProgressionEvent
	{
		public GA_Progression.GAProgressionStatus status;
		public string progression01;
		public string progression02;
		/// <summary>The event id GameAnalytics would file it under: "Complete:page:free".</summary>
		public override string ToString()
		{
			return status.ToString().Replace("GAProgressionStatus", "") + ":" + progression01 + (string.IsNullOrEmpty(progression02) ? "" : ":" + progression02);
		}
	}

	public static class GameAnalytics
	{
		static GameAnalytics() { EngineHost.OnReset += () => Sent.Clear(); }

		/// <summary>Every progression event sent since the engine's last reset, in order.</summary>
		public static readonly List<GAProgressionEvent> Sent = new List<GAProgressionEvent>();

		public static void NewProgressionEvent(GA_Progression.GAProgressionStatus progressionStatus, string progression01, string progression02)
		{
			var e = new GAProgressionEvent { status = progressionStatus, progression01 = progression01, progression02 = progression02 };
			Sent.Add(e);
			Debug.Log("GameAnalytics: progression " + e);
		}
	}
}
