/*
 * Debug IMGUI panel that, once Start has run, shows whether the full version is owned or offers
 * buttons to buy or restore it.
 */
using UnityEngine;

public class MySoomlaTestGUI : MonoBehaviour {

	bool starthappened = false;
	// Use this for initialization
	void Start () {
	        starthappened = true;	
	}
	
	void OnGUI() {
		if (starthappened) {
			if(InAppPurchaseHandler.instance.HaveFullVersion)
			{
				GUILayout.Label ("We have full version");
			}
			else
			{
				
				if (GUILayout.Button ("Buy Full Version")) {
					InAppPurchaseHandler.instance.BuyTheInApp ();
				}
				
				if (GUILayout.Button ("Restore Purchase")) {
					InAppPurchaseHandler.instance.AttemptRestoreTheInApp ();
				}
			}
		}
	}
}
