/*
 * Spins a 2D rigidbody by dragging around it. The angle from the body to the cursor, plus an
 * offset, gives a target angle. Each frame's smoothed step toward that target becomes
 * angularVelocity, and FixedUpdate turns it into torque. ClickOnManager.currentItem allows one
 * held item, and after release the spin rate decays toward zero.
 */
using UnityEngine;

public class SpinRigidWithMouse : MonoBehaviour {

	public float maxSpeed = 30;
	public float spinFactor = 1;
	bool selected =false;
	public float deadZoneRadius = 2;
	Camera myCamera;
	float smoothVelocity =0;
	float degreesOffset;
	
	float delta;
	float angularVelocity;
	
	Rigidbody2D cachedRigidBody;
	
	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
		cachedRigidBody = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		if (selected)
		{
			Vector3 worldPos = myCamera.ScreenToWorldPoint(Input.mousePosition);
			
			float dirX = worldPos.x - transform.position.x;
			float dirY = worldPos.y - transform.position.y;
			float part1 = Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg;
			float newDeg = part1 +90;
			
			float degrees = transform.rotation.eulerAngles.z;
			
			
			//when touch near center reset for smoothing
			if (new Vector2(dirX, dirY).magnitude<deadZoneRadius) {
				// Near the center the cursor angle jumps wildly, so the offset is re-taken to make
				// the target equal the current rotation.
				degreesOffset = Mathf.DeltaAngle (newDeg, degrees);
			}
			
			float oldDegrees = degrees;
			
			degrees = Mathf.SmoothDampAngle (degrees, newDeg + degreesOffset, ref smoothVelocity, 0.5f);
			// Example: a 2 degree step in a 0.02 second frame with spinFactor 1 gives 2 × 0.07 /
			// 0.02 = 7, which is inside the ±maxSpeed clamp.
			angularVelocity = Mathf.DeltaAngle(oldDegrees,degrees)*0.07f*spinFactor/Time.deltaTime;
			angularVelocity = Mathf.Clamp(angularVelocity,-maxSpeed,maxSpeed) ;
			
			
			if (!Input.GetMouseButton (0)) {
				selected = false;
				
				if (ClickOnManager.currentItem == gameObject)
				{
					ClickOnManager.currentItem = null;
				}
			} 
		} 
		else
		{
			// This drops by 10 per second, so a rate of 30 stops after 3 seconds.
			angularVelocity = Mathf.MoveTowards(angularVelocity,0,10*Time.deltaTime);
		
		}
		
	}

	void FixedUpdate()
	{
		// The smoothed angle is never written to the transform, so the body turns only through
		// this torque.
		cachedRigidBody.AddTorque(angularVelocity*3);

	}
	
	void OnMouseDown()
	{
		// Clicking the already-held item is allowed, which re-takes the offset.
		if (ClickOnManager.currentItem==null|| ClickOnManager.currentItem==gameObject)
		{
			ClickOnManager.currentItem = gameObject;
			selected = true;
			
			Vector3 worldPos = myCamera.ScreenToWorldPoint(Input.mousePosition);
			float dirX = worldPos.x-transform.position.x;
			float dirY = worldPos.y-transform.position.y;
			
			float part1 = Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg;
			float newDeg = part1 +90;
			
			float degrees = transform.rotation.eulerAngles.z;
			
			// The offset holds the gap between the cursor angle and the body angle at the moment
			// of the click. The first target therefore equals the current rotation, and the body
			// does not snap.
			degreesOffset = Mathf.DeltaAngle (newDeg, degrees);
			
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
