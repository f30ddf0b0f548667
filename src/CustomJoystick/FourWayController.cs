/*
 * Moves this object each frame along whichever of four ground directions best matches the
 * CnControls stick, measured relative to the main camera, at one unit per second.
 */
using UnityEngine;
using CnControls;




namespace CustomJoystick
{
	public class FourWayController : MonoBehaviour
	{
		private Transform _mainCameraTransform;
		private readonly Vector3[] directionalVectors = new[] 
		{
			Vector3.forward,
			Vector3.back,
			Vector3.right,
			Vector3.left
		};
		
		
		private void Awake()
		{
			_mainCameraTransform = Camera.main.transform;
		}
		
		void Update()
		{
			var input = new Vector3(CnInputManager.GetAxis("Horizontal"),
			                        0f,
			                        CnInputManager.GetAxis("Vertical"));
			if (input.sqrMagnitude < 0.00001f)
				return;
			
			var dirVector = directionalVectors[0];
			var bestDot = Vector3.Dot(input, dirVector);
			// The largest dot product wins: input (0.3, 0, 0.8) scores 0.8 for forward against 0.3
			// for right, and a tie keeps the earlier entry.
			for (int i = 1; i < directionalVectors.Length; i++)
			{
				var dot = Vector3.Dot(input, directionalVectors[i]);
				if (dot > bestDot)
				{
					dirVector = directionalVectors[i];
					bestDot = dot;
				}
			}
			
			var dir = _mainCameraTransform.TransformDirection(dirVector);
			// Flattening and then normalizing keeps the speed constant when the camera is tilted.
			dir.y = 0;
			dir.Normalize();
			
			//This is where the magic happens
			transform.position += dir * Time.deltaTime;
		}

	}
}
