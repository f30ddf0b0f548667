/*
 * Shows a fed sprite briefly. Each enable hides the renderer; Set shows the sprite and queues its
 * hiding after eatTime on a TimeCounter created on first use.
 */
using UnityEngine;
using GameBasics;

namespace FeedBabyGame {
	public class SetSprite : MonoBehaviour {
		
		TimeCounter tc;
		SpriteRenderer spr;
		public float eatTime;
		
		void OnEnable() {
			spr = GetComponent<SpriteRenderer>();
			spr.enabled = false;
		}
		
		public void Set(Sprite s) {
			spr.enabled = true;
			spr.sprite = s;
			if(tc==null) tc = new TimeCounter();
			tc.AddActionReletive(eatTime, ()=>{
				spr.enabled = false;
			});
		}
	}
}
