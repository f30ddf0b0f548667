/*
 * Each physics step adds the torque MathHelper computes for turning toward a point just left of
 * the object, with strength 3.
 */
using UnityEngine;

public class AttemptMaintainOrientation: MonoBehaviour {

    Rigidbody2D rigid;
    Transform cachedTransform;
	// Use this for initialization
	void Awake () {
        cachedTransform = transform;
        rigid = GetComponent<Rigidbody2D>();
	}
	
	void FixedUpdate () {
        rigid.AddTorque(MathHelper.GetTorque2DForLookRotation(cachedTransform, cachedTransform.position+Vector3.left, 3f));
	}
}
