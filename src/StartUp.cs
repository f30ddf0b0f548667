using UnityEngine;

public class StartUp : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs once before the first frame; key is set before reading the id.
		AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");
		print ("AppsFlyerId = " + AppsFlyer.getAppsFlyerId ());
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
