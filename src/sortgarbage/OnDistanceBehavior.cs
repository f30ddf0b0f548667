/*
 * Watches this object's distance to its SnapToSpot target spot, checking only in frames where it
 * moved. On first coming within distToOpen it plays OnSnapElement once. Moving back out past that
 * distance plays the spot's TargetBehavior action and rearms it. A snap resets the state to out of
 * range.
 */
using UnityEngine;

namespace sortgarbage{
public class OnDistanceBehavior : MonoBehaviour {


		Transform trans;
		Vector3 lastPos;
		public Sequence OnSnapElement;
		public float distToOpen = 5;
		GameBasics.SnapToSpot snapToSpot;

		enum DistStates
		{
			outOfRange,
			inRange,
			inRangeOpen,
		};

		DistStates actionState;

		void Awake ()
		{


			snapToSpot = GetComponent<GameBasics.SnapToSpot> ();
			trans = transform;
		}

		void Update ()
		{
		
				// Unity compares Vector3 values approximately, so very small moves do not count as
				// movement here.
				if (lastPos != trans.position) {
						lastPos = trans.position;
					Vector3 spotPosition = snapToSpot.spot.position;
						if (Vector3.Distance (lastPos, spotPosition) < distToOpen) {
								if (actionState == DistStates.outOfRange) {
										actionState = DistStates.inRange;
								}

								// Runs in the same frame as the step above, so outOfRange passes
								// through inRange and plays at once.
								if (actionState == DistStates.inRange) {
										OnSnapElement.Play ();
										actionState = DistStates.inRangeOpen;	
								}
						} else {
								if (actionState == DistStates.inRangeOpen) {
								if(Vector3.Distance (lastPos, spotPosition) > distToOpen){
								snapToSpot.spot.gameObject.GetComponent<TargetBehavior>().action.Play();
									actionState = DistStates.outOfRange;
									}

								}

						}
				


				}
	}

		void OnEnable ()
		{
				snapToSpot.snappedToSpotEvent += OnSnappedToSpot;

		}

		void OnDisable ()
		{

				snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;

		}

		void OnSnappedToSpot (Transform wrongSpot)
		{
			actionState = DistStates.outOfRange;
		}

}
}
