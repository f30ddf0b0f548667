/*
 * Moves arrow to the posA or posB world position over speed seconds with quadratic ease in-out,
 * cancelling any unfinished move so the latest call wins.
 */
using UnityEngine;

public class ShiftToggle : MonoBehaviour {
	public Transform posA;
	public Transform posB;

	public GameObject arrow;

	public float speed = 0.5f;
	LTDescr tween;

	void Start(){

	}

	public void PosA(){
		if(tween!=null)LeanTween.cancel(tween.id);
		tween = LeanTween.move(arrow, posA.position, speed).setEase(LeanTweenType.easeInOutQuad);
	}
	public void PosB(){
		if(tween!=null)LeanTween.cancel(tween.id);
		tween = LeanTween.move(arrow, posB.position, speed).setEase(LeanTweenType.easeInOutQuad);
	}
}
