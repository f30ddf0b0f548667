/*
 * An edit-mode setup tool. Ticking Init makes the next Update clear the otherRightSpots list of
 * each listed SnapToSpot and fill it with the transform of every object in spotsToUse. Init is
 * then unticked.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;
namespace SilhouetteGame
{
    [ExecuteInEditMode]
    public class OtherRightSpotsBuilder : MonoBehaviour
    {

		public List<SnapToSpot> listToSetup;
		public List<GameObject> spotsToUse;
		public bool Init;

		void Start () {
		
		}
		
		void Update () {
		
			if(Init){
				Initialize();
				Init = false;
			}
		
		}

		void Initialize(){
		
			foreach(SnapToSpot item in listToSetup){
			
				item.otherRightSpots.Clear();
			}

			foreach(SnapToSpot item in listToSetup){
			
				foreach(GameObject spot in spotsToUse){
				
					item.otherRightSpots.Add(spot.transform);
				}
			}

		
		}
	}

}
