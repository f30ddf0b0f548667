/*
 * Reports a game win for the configured page name when played.
 */
using UnityEngine;

public class GameWinElement : Element {
	public string pageName;
	
	public override void Play () {
		AnalyticsEvents.GameWin(pageName);
	}
}
