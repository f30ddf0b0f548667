/*
 * Button that cycles carpets. A click plays the jiggle, button and transition animations and
 * disables the collider. After animLen seconds it advances to the next carpet, and two seconds
 * later the collider is re-enabled. It also owns the static colorChange subject that overlays
 * subscribe to.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;
using UnityEngine.UI;
using tk2dCarpetExtension;
using BarrelsGame;
using UniRx;

namespace carpet {
	public class CarpetChanger : MonoBehaviour {
		int idx = 0; 
		public List<ScrollOnEvent> carpets = new List<ScrollOnEvent> ();
		public float animLen = 10;
		bool wNext = true;
		public Sequence nextAnimation, nextWhite;
		public Jiggle jigg;
		public Transform watchB, watchW;
		public tk2dSpriteAnimator btnAnim;
		PolygonCollider2D col;

		public static BehaviorSubject<Color32> colorChange = new BehaviorSubject<Color32>(Color.white);

		public Sequence onClick;
		void Awake(){
			// Recreated on each Awake, because OnDisable completes and clears the static subject.
			colorChange = new BehaviorSubject<Color32> (Color.white);
		}
		// Use this for initialization
		void Start () {
			col = GetComponent<PolygonCollider2D> ();
		}

		void OnDisable(){
			if (colorChange == null) {
				return;
			}
			colorChange.OnCompleted ();
			colorChange = null;
		}

		public void Next() {
			carpets[idx].FinishToEnd ();
			print ("bef:" + carpets [idx].name);
			// CircularNext advances idx in place, wrapping to the first carpet after the last.
			carpets.CircularNext (ref idx).ToCenter ();
			print ("aft:" + idx);
			onClick.Play ();
		}

		void Reset() {
			col.enabled = true;
		}

		Transform Trans() {
			Transform t = null;
			if (wNext) {
				t = watchB;
			} else {
				t = watchW;
			}
			return t;
		}

		Sequence Seq() {
			Sequence s = null;
			if (wNext) {
				s = nextAnimation;
			} else {
				s = nextWhite;
			}
			return s;
		}


		void OnMouseDown(){
			jigg.StartJiggle ();
			btnAnim.Play ();

			// With animLen 10, Next runs at 10 seconds and the collider returns at 12.
			Invoke("Next", animLen);
			Invoke("Reset", animLen + 2);
			Seq().Play ();

			col.enabled = false;

			// Alternates what Seq and Trans return: nextAnimation and watchB first, then nextWhite
			// and watchW.
			wNext = !wNext;
			onClick.Play ();
		}

		void BondB(){
			// Sends the current carpet toward watchB over animLen seconds; BondW does the same
			// toward watchW.
			carpets [idx].ToEnd (animLen, watchB);
		}

		void BondW(){
			carpets [idx].ToEnd (animLen, watchW);
		}
	}
}
