/*
 * Initialises the Facebook SDK on start when it isn't ready, then reports an app activation.
 */
using Facebook;
using UnityEngine;

public class FBInstall : MonoBehaviour {

	void Start () 
    {
        // If the SDK is already initialised, this component sends no activation.
        if (!FB.IsInitialized)
        {
            FB.Init(new InitDelegate(FBInited), null);
        }
	}

    private void FBInited()
    {
        FB.ActivateApp();
    }
	
	void Update ()  
    {
	}
}
