/*
 * Feeds drag items into play in shuffled order. All items start hidden, and after gameStartDelay
 * up to five are activated from a queue. Each ElementMessage call drops items that have gone
 * inactive and refills from the queue. Once both are empty, PlayWin runs after gameWinDelay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace sortgarbage
{
	public class SortGarbageManager : MonoBehaviour {

		public bool moveItemsOnOverlap;

		public Sequence victoryAnim;

		public List<GameObject> dragItemList = new List<GameObject> ();
		
		public Queue<GameObject> qNext = new Queue<GameObject> ();
		public List<GameObject> activeList = new List<GameObject>();

		bool gameWin;

		public float gameStartDelay;
		public float gameWinDelay;

		public bool instaWin;

		public void Update(){
			// instaWin, set from the Inspector, empties both collections so that this
			// EnsurePresent call schedules the win.
			if(instaWin){
				qNext.Clear();
				activeList.Clear();
				EnsurePresent();
				instaWin = false;
			}
		}

		public void Start(){
			dragItemList.Shuffle();

			qNext = new Queue<GameObject>(dragItemList);
		
			foreach(GameObject item in dragItemList){
			
				item.SetActive(false);
			
			}

			Invoke("EnsurePresent", gameStartDelay);

		}

		void ElementMessage(){

			// The list is copied first because items are removed while it is being iterated.
			GameObject[] copyArray = activeList.ToArray();
			foreach(GameObject item in copyArray){

				if(!item.activeSelf){
				
					activeList.Remove(item);
				}
			
			}

			EnsurePresent ();

		}

		void EnsurePresent(){

			// After the win has played, no refilling or rescheduling happens.
			if (gameWin) {
				return;		
			}

			if (qNext.Count == 0 && activeList.Count == 0) {
				this.Invoke("PlayWin", gameWinDelay);
				return;
			}

			if (qNext.Count < 1) {
					return;
			}			

			while (activeList.Count < 5 && qNext.Count > 0) {
				GameObject currentElement = qNext.Dequeue ();
				currentElement.SetActive (true);
				activeList.Add (currentElement);

			}

		}

		void PlayWin(){

			victoryAnim.Play ();
			gameWin = true;
            AnalyticsEvents.GameWin("011");
		
		}

		void OnDestroy(){
		
		}

	}

}
