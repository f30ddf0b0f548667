/*
 * Turns the cameraFilter color curves effect on, off or to its opposite state; it is disabled when
 * Start runs.
 */
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class SetColorCurvesOverride : MonoBehaviour {
		
		public ColorCorrectionCurves cameraFilter;
		void Start(){
			SetOff();
		}
		public void Toggle(){
			cameraFilter.enabled = !cameraFilter.enabled;
		}
		public void SetOn(){
			cameraFilter.enabled = true;
		}
		public void SetOff(){
			cameraFilter.enabled = false;
		}
	
	}
}
