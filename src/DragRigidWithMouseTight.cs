/*
 * Drags a 2D rigidbody by placing it exactly at the cursor each frame. It is made kinematic while
 * held so physics does not fight the moves. ClickOnManager.currentItem allows only one held item,
 * and justReleased is true only in the release frame.
 */
using UnityEngine;

public class DragRigidWithMouseTight : MonoBehaviour {
	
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


	void Update () {
		justReleased = false;
		
		if (selected) {
			if (!Input.GetMouseButton (0)) {
				// Physics takes over again as soon as the button is let go.
				myrigid.isKinematic = false;
				selected = false;
				justReleased = true;
				
				if (ClickOnManager.currentItem == gameObject)
				{
					ClickOnManager.currentItem = null;
				}
			} 
			else
			{
				Vector3 worldPos = myCamera.ScreenToWorldPoint(Input.mousePosition);
				
				// The object keeps its own z, so only x and y follow the cursor.
				transform.position = new Vector3(worldPos.x, worldPos.y, transform.position.z);
			}
		}
	}
	
	void OnMouseDown()
	{
		if (ClickOnManager.currentItem==null)
		{
			ClickOnManager.currentItem = gameObject;
			selected = true;
			myrigid.isKinematic = true;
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
