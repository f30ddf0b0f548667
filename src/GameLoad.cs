/*
 * Loads the scene named by page in the background with activation held, and slides img from start
 * toward end as load progress grows; activation is allowed when a slide tween finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLoad : MonoBehaviour {
	public string page = "MainScene";
	AsyncOperation async;

	public Transform img;
	public Transform start;
	public Transform end;
	float xShift;

	LTDescr tween;

	bool done;

	void Awake(){
		img.localPosition = start.localPosition;
	}
	void Update(){
		if(async == null){
			async = Application.LoadLevelAsync(page);
			async.allowSceneActivation = false;
		}
		float t = async.progress;
		Shift(t);
	}
	void Shift(float t){
		// Retweens only when progress changes, e.g. start x 0, end 100, progress 0.5 tweens img
		// from its current x to 50.
		if(t==xShift)return;
		xShift = t;
		float x = Mathf.Lerp(start.localPosition.x, end.localPosition.x, t);
		if(tween!=null)LeanTween.cancel(tween.id);
		// Withdraws any activation granted by an earlier finished tween's Complete.
		async.allowSceneActivation = false;
		tween = LeanTween.value(this.gameObject, img.localPosition.x, x, 0.5f).setOnUpdate(Move).setOnComplete(Complete);
	}
	void Move(float f){
		img.localPosition = new Vector3(f,img.localPosition.y);
	}

	IEnumerator load(){
		Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async = Application.LoadLevelAsync("KingdomScene");

		async.allowSceneActivation = false;
		
		yield return async;

		done = true;
		print ("?");
	}
	void Complete(){
		async.allowSceneActivation = true;
		print("Done");
	}
}
