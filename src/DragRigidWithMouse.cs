/*
 * Drags a 2D rigidbody toward the cursor with a force while the mouse button is held.
 * ClickOnManager.currentItem is shared, so only one item can be held: a click claims it,
 * FixedUpdate pulls, and Update releases it when the button is let go.
 */
using UnityEngine;

public class DragRigidWithMouse : MonoBehaviour {
	
	public float followForce = 6;
	public float forceCap = 60;
	bool selected = false;
	Camera myCamera;
	public bool justReleased = false;
	Rigidbody2D myrigid;
	
	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
		myrigid = GetComponent (typeof(Rigidbody2D)) as Rigidbody2D;	
	}

	void FixedUpdate()
	{
		if (selected) {
			Vector3 worldPos = myCamera.ScreenToWorldPoint(Input.mousePosition);
			
			// Copying the object's own z keeps the pull purely in the plane.
			worldPos.z = transform.position.z;
			Vector3 offset = worldPos - transform.position;
			Vector2 force= new Vector2(offset.x,offset.y);
			
			// The pull grows with distance up to forceCap. With followForce 6, an offset of 4
			// gives 24, and an offset of 20 gives 120, clamped to 60.
			float smallfollow = offset.magnitude * followForce;
			
			smallfollow = Mathf.Clamp(smallfollow,0f,forceCap);
			
			myrigid.AddForce(force.normalized * smallfollow);
			
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This is cleared every frame, so justReleased reads true only during the frame the button
		// is released.
		justReleased = false;
		
		if (selected) {
			if (!Input.GetMouseButton (0)) {
				selected = false;
				justReleased = true;
				
				if (ClickOnManager.currentItem == gameObject)
				{
					ClickOnManager.currentItem = null;
				}
			} 
		}
		
		
	}

	void OnMouseDown()
	{
		if (ClickOnManager.currentItem==null)
		{
			ClickOnManager.currentItem = gameObject;
			selected = true;
		}
	}

	void OnDisable()
	{
		if (ClickOnManager.currentItem==gameObject)
		{
			ClickOnManager.currentItem = null;
		}
	}

}
