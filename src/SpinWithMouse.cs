/*
 * Rotates a transform around z by dragging around it. The angle from the object to the cursor,
 * plus an offset, gives a target angle, and the rotation eases toward it while the button is held.
 * The step size is kept as angularVelocity. After release, the object coasts on that rate as it
 * decays to zero. ClickOnManager.currentItem limits holding to one item.
 */
using UnityEngine;

public class SpinWithMouse : MonoBehaviour {

	public float maxSpeed = 30;
	public float spinFactor = 1;
	bool selected =false;
	public float deadZoneRadius = 2;
	Camera myCamera;
	float smoothVelocity =0;
	float degreesOffset;

	float delta;
	float angularVelocity;
	
	// Use this for initialization
	void Start () {
		myCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update ()
	{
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
				// Near the center the cursor angle is unstable, so the offset is re-taken to keep
				// the target on the current rotation.
				degreesOffset = Mathf.DeltaAngle (newDeg, degrees);
			}

			float oldDegrees = degrees;

			degrees = Mathf.SmoothDampAngle (degrees, newDeg + degreesOffset, ref smoothVelocity, 0.5f);
			// Example: a 3 degree step in 0.02 seconds with spinFactor 1 gives 3 × 0.07 / 0.02 =
			// 10.5. This rate drives only the coasting after release.
			angularVelocity = Mathf.DeltaAngle(oldDegrees,degrees)*0.07f*spinFactor/Time.deltaTime;
			angularVelocity = Mathf.Clamp(angularVelocity,-maxSpeed,maxSpeed) ;
		
			transform.rotation = Quaternion.Euler(new Vector3(0,0,degrees));

			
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
			// The rate drops by 10 per second. Coasting turns the object by rate × 25 degrees per
			// second, so a rate of 30 starts at 750 degrees per second.
			angularVelocity = Mathf.MoveTowards(angularVelocity,0,10*Time.deltaTime);

			float degrees = transform.rotation.eulerAngles.z;
			degrees += angularVelocity*25*Time.deltaTime;
			transform.rotation = Quaternion.Euler(new Vector3(0,0,degrees));
		}
			
		
		
	}

	void OnMouseDown()
	{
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

			// Storing this gap makes the first target equal the current rotation, so grabbing does
			// not snap.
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
