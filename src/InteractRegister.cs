/*
 * Keeps a static set of registered interaction names and reports hits to analytics with the
 * inspector's trigger count.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractRegister : MonoBehaviour {
	public int giftBox = 0;
	public int secretPageButton = 0;

	public int numberOfTriggers = 1;

	public static Dictionary<string, int> register = new Dictionary<string, int>();
	private static int _numTrigs;
	void Awake () {
		register = new Dictionary<string, int>();
		_numTrigs = numberOfTriggers;

	}

	public static bool Register(string name) {
		// Duplicate names return false; new names are stored with 0.
		if (register.ContainsKey(name)) {
			return false;
		}
		register.Add(name, 0);
		return true;
	}

	public static void Hit(string name) {
		AnalyticsEvents.TriggerCompleteness(_numTrigs, name);
	}
}
