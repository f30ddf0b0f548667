/*
 * On snapping, swaps the renderer's sprite twice from a fresh copy of the shifts list. The swaps
 * are queued on a new TimeCounter at delay and at twice delay, and each takes the next sprite in
 * list order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameBasics;

public class ShiftSpriteOnEnable : MonoBehaviour {

	TimeCounter tc;
	public float delay;
	public SpriteRenderer spr;

	public List<Sprite> shifts = new List<Sprite>();
	Queue<Sprite> shiftList = new Queue<Sprite>();

	public void OnSnapped() {
		shiftList = new Queue<Sprite>(shifts);
		tc = new TimeCounter();
		print("DID Execute");
		tc.AddAction(delay, () => {
			spr.sprite = shiftList.Dequeue();
			print("DID Execute");
		});
		tc.AddAction(delay * 2, () => {
			spr.sprite = shiftList.Dequeue();
			print("DID Execute");
		});
	}
}
