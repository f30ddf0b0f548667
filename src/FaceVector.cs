using UnityEngine;

public class FaceVector : MonoBehaviour 
{

	public Rigidbody2D rb;
	Transform t;

	void Start()
	{
		t = transform;
	}
	void FixedUpdate () 
	{
		var v = rb.velocity;
		// The sprite faces its velocity; Vector3.forward makes angles count counterclockwise.
		float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		t.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
	}
}
