/*
 * Shows one chosen object from a group: EnableObj deactivates every listed object, then activates
 * the given one, so it ends active even if it is in the list.
 */
using UnityEngine;
using GameBasics;
using System.Collections.Generic;

namespace FeedBabyGame {
	public class EnableFromList : MonoBehaviour {

		public List<GameObject> enableFrom;
		
		public void EnableObj(GameObject geo) {
			foreach(GameObject t in enableFrom) {
				t.SetActive(false);
			}
			geo.SetActive(true);
		}
	}
}
