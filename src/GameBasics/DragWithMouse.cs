/*
 * Lets the mouse drag a 2D object. A mouse press on its collider selects it, and while the left
 * button is held the object eases toward the cursor, optionally clamped to a rectangle. On release
 * it either glides back to its starting position or coasts on the last drag velocity, slowing
 * under dragOnRelease. Events are raised when a drag starts, when it is released and when the
 * object is back at its start.
 */
using UnityEngine;
using UniRx;


namespace GameBasics
{
	public class DragWithMouse : MonoBehaviour {
		
		private bool selected = false;
		
		private Camera myCamera;
		
		/// <summary>
		/// World units per second from the last drag step, scaled by 0.6 and capped at maxSpeed,
		/// then used as inertia after release.
		/// </summary>
		private Vector3 velocity;

		private float maxSpeed = 60f;
		public float followSpeed = 50f;

		public float minX = -30, minY = -40;
		public float maxX = 30, maxY = 40;

		public float dragOnRelease = 20f;
		
		public float offsetX;
		public float offsetY;
		
		/// <summary>
		/// Collider offset scaled by local scale and subtracted from the cursor, so the collider
		/// centre rather than the pivot follows it.
		/// </summary>
		private Vector3 offset;
		
		public bool useLimits = false;
		
		public bool returnAfterDragging = true;
		public float returnSpeed = 4f;
		
		public bool haveInertiaAfterRelease = true;

		public bool snapForward = false;
		public float snapForwardZ;

		public bool resetStartPosAfterEnable = false;
		private Vector3 startingPosition;
		
		private Transform cachedTransform;
		
		/// <summary>
		/// Cleared by UnSelect so OnMouseDown cannot reselect until Update sets it back to true.
		/// </summary>
		private bool canSelectThisFrame = true;
		
		public bool justReleased = false;
		
		private bool returningToStart = false;
		
		public DragReleasedEventHandler dragReleasedEvent;
		public StartedDragEventHandler startedDragEvent;
		public ReturnedToStartEventHandler returnedToStartEvent;

		BoxCollider2D box;

		#region Event invokers
		private void InvokeDragReleasedEvent()
		{
			if (dragReleasedEvent != null) {
				dragReleasedEvent ();
			}
		}
		
		private void InvokeStartedDragEvent()
		{
			if (startedDragEvent != null) {
				startedDragEvent ();
			}
		}
		
		private void InvokeReturnedToStartEvent()
		{
			if (returnedToStartEvent != null) {
				returnedToStartEvent ();
			}
		}
		#endregion

		// Use this for initialization
		void Start () {
			myCamera = Camera.main;
			cachedTransform = transform;
			
			startingPosition = cachedTransform.position;

			box = GetComponent<BoxCollider2D>();
			if (box)
				offset = new Vector3(box.offset.x *  cachedTransform.localScale.x, box.offset.y * cachedTransform.localScale.y, 0);
			else
			{
	            // make sure the mouse needs their offset as well
	            CircleCollider2D circle;
	            circle = GetComponent<CircleCollider2D>();
	            if (circle)
	                offset = new Vector3(circle.offset.x * cachedTransform.localScale.x, circle.offset.y * cachedTransform.localScale.y, 0);
			}
        }
		
		void ResetStart()
		{
			startingPosition = cachedTransform.position;
			
			print(gameObject.name + " reset");
		}
		
		// Update is called once per frame
		void Update () {
			
			
			// Reset every frame, so justReleased is true only during the frame the button was let
			// go.
			justReleased = false;
			canSelectThisFrame = true;
			
			if (selected) {
				if (!Input.GetMouseButton(0)) {
					justReleased = true;
					selected = false;
					
					if (returnAfterDragging)
						returningToStart = true;
					
					InvokeDragReleasedEvent();
				} else {
					Vector3 newPos = myCamera.ScreenToWorldPoint (Input.mousePosition) - offset;
					Vector3 targetPos = new Vector3(newPos.x, newPos.y, cachedTransform.position.z);
					
					if (snapForward)
					{
						targetPos = targetPos.UpZ(snapForwardZ);
					}
					// Lerp factor is followSpeed * deltaTime. For example, 50 * 0.02 = 1 jumps
					// straight to the target, while shorter frames close only part of the gap.
					Vector3 newTargetPos = Vector3.Lerp(cachedTransform.position, targetPos, followSpeed * Time.deltaTime);
					if (useLimits) {
						if (newTargetPos.x < minX)
						{
							newTargetPos.x = minX;
						}
						
						if (newTargetPos.y < minY)
						{
							newTargetPos.y = minY;
						}
						
						if (newTargetPos.x > maxX)
						{
							newTargetPos.x = maxX;
						}
						
						if (newTargetPos.y > maxY)
						{
							newTargetPos.y = maxY;
						}
					}
					
					// For example, moving 0.5 units in a 0.02 s frame gives 25 * 0.6 = 15 units
					// per second, under the cap of 60.
					velocity = ((newTargetPos - cachedTransform.position) / Time.deltaTime) * 0.6f;
					if (velocity.magnitude > maxSpeed)
                        velocity = velocity.normalized * maxSpeed;

                    cachedTransform.position = newTargetPos;
				}
			}
			
			if (!selected) {
				
				// A pending return takes precedence over inertia.
				if (returnAfterDragging && returningToStart) {
						// The return ends only once the position equals startingPosition exactly.
						if (cachedTransform.position != startingPosition) {
							cachedTransform.position = MathHelper.CapLerp(cachedTransform.position, startingPosition, returnSpeed);
						} else {
							returningToStart = false;
							velocity = Vector3.zero;
							InvokeReturnedToStartEvent ();
						}
				} else if (haveInertiaAfterRelease) {
					// Velocity loses dragOnRelease units per second until it reaches zero; for
					// example, 15 at the default 20 stops in 0.75 s.
					velocity = Vector3.MoveTowards(velocity, Vector3.zero, dragOnRelease * Time.deltaTime);
					Vector3 newPos = cachedTransform.position + velocity * Time.deltaTime;

					if (useLimits) {
						if (newPos.x < minX)
						{
							newPos.x = minX;
						}
						
						if (newPos.y < minY)
						{
							newPos.y = minY;
						}
						
						if (newPos.x > maxX)
						{
							newPos.x = maxX;
						}
						
						if (newPos.y > maxY)
						{
							newPos.y = maxY;
						}
					}

					cachedTransform.position = newPos;
				}
				
			}
			
			
		}
		
		public bool IsSelected()
		{
			return this.selected;
		}
		
		public void UnSelect()
		{
			selected = false;
			canSelectThisFrame = false;
		}
		
		public void OnMouseDown()
		{
			if (canSelectThisFrame) {
				
				selected = true;
				
				InvokeStartedDragEvent ();
			}
		}
		
		void OnEnable()
		{
			if (resetStartPosAfterEnable)
			{
				// Read from transform directly because cachedTransform is set in Start, which runs
				// after the first OnEnable.
				startingPosition = transform.position;
			}
		}
		
		void OnDisable()
		{
			justReleased = false;
		}
		
	}
	
}
