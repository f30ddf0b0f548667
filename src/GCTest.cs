using UnityEngine;

public class GCTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Forces a full garbage collection every 30 frames.
        if (Time.frameCount % 30 == 0)
        {
            System.GC.Collect();
        }

    }
}
