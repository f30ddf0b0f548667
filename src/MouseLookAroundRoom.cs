/*
 * Scrolls this object sideways while the mouse sits in a screen-edge band.
 */
using UnityEngine;

public class MouseLookAroundRoom : MonoBehaviour {

	Transform t;
	public float negativeExtent = 10;
	public float extent = 10;
	
	Vector3 startingPosition;
	public float sidePercentage = .2f;
	public float scrollSpeed = 4.0f;
	// Use this for initialization
	void Awake () {
	
		t = transform;
		startingPosition = t.position;
	}
	
	// Update is called once per frame
	void Update () {
	
		// On a 1000-pixel-wide screen with sidePercentage .2, the bands are x below 200 and x
		// above 800. The left band raises x up to start plus negativeExtent, and the right band
		// lowers x down to start minus extent.
		if(Input.mousePosition.x < Screen.width * sidePercentage)
		{
			if(t.position.x < startingPosition.x + negativeExtent)
				t.position = new Vector3(t.position.x + scrollSpeed * Time.deltaTime,t.position.y, t.position.z);
		}else{
			if(Input.mousePosition.x > Screen.width - (Screen.width * sidePercentage))
			{
				if(t.position.x > startingPosition.x - extent)
				  t.position = new Vector3(t.position.x - scrollSpeed * Time.deltaTime,t.position.y, t.position.z);
			}
		}
	}
}
