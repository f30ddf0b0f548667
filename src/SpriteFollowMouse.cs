/*
 * Each frame moves this object to the mouse's world x and y through Camera.main, keeping the z it
 * had at Awake.
 */
using UnityEngine;

public class SpriteFollowMouse : MonoBehaviour {

	Transform t;
	public Vector3 offset;
	float positionz;
	void Awake () {
	  t = transform;
	  positionz = t.position.z;
	}
	
	// Update is called once per frame
	void Update () {
	  Vector3 positonInVector3 = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
	  t.position = new Vector3(positonInVector3.x ,positonInVector3.y, positionz);

	}
}
