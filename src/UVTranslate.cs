/*
 * Steps this transform's local x forward by ammount every delay seconds and wraps it back within 0
 * to end's local x. This works as a looping slide driven by Invoke, not by Update.
 */
using UnityEngine;

public class UVTranslate : MonoBehaviour {

	Material mat;
	public float ammount = 0;
	public int framesPerSeccond;
	public float delay= 0;
	float idx= 0;
	Transform myTrans;

	public Transform start,end;
	float startX;
	float endX;
	float diff;
	// Use this for initialization
	void Start () {
	
		// Overwrites any inspector value for delay, so each step is 0.14 seconds apart.
		delay = 0.14f;
		startX = 0;
		endX = end.localPosition.x;
		myTrans= transform;
		FrameUpdate();
	}
	
	void FrameUpdate () {

		// Mathf.Repeat wraps the position: with endX 10, idx 12 gives 2.
		float idx2= Mathf.Repeat(idx,(endX));
		myTrans.localPosition = myTrans.localPosition.UpX(idx2);
		idx+=ammount;
		Invoke("FrameUpdate",delay);
	}
	
}
