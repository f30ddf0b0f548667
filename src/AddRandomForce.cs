/*
 * Nudges a 2D rigidbody with a random, almost upward push and gives it a random steady spin, but
 * only once it has nearly come to rest. Update checks on a timer, and FixedUpdate applies the
 * chosen torque.
 */
using UnityEngine;

public class AddRandomForce : MonoBehaviour {

	Vector2 forceDirection;
	public float amount=4;
	Rigidbody2D rigid;
	float torqueamount;
	float changeDirectionTimer = 3;
	public float changeDirectionTime = 1.5f;

	// Use this for initialization
	void Start ()
	
	{

		Vector3 rTarget = Quaternion.AngleAxis(Random.Range(0f, 360f), Vector3.forward) * Vector3.up;
		forceDirection = new Vector2(rTarget.x, rTarget.y);
		rigid = GetComponent (typeof(Rigidbody2D)) as Rigidbody2D;

	
	}

	void FixedUpdate()
	{
		// Torque is zero until the first push picks a value, then the same torque is added every
		// physics step.
		rigid.AddTorque (torqueamount);
	}
	
	void Update ()
	{
		changeDirectionTimer-=Time.deltaTime;
		if (changeDirectionTimer<0)
		{
			// This aims "up" turned by at most 5 degrees either way, and it replaces the
			// full-circle direction chosen in Start before any force uses it.
			Vector3 rTarget = Quaternion.AngleAxis(Random.Range(-5f, 5f), Vector3.forward) * Vector3.up;
			forceDirection = new Vector2(rTarget.x, rTarget.y);
			// The first check comes after 3 seconds, and later ones come every 2.7 seconds.
			changeDirectionTimer = 2.7f;

			if (rigid.velocity.magnitude<2&& rigid.angularVelocity<5)
			{
				rigid.AddForce(forceDirection*Random.Range(90f,100f));
				torqueamount = Random.Range (-10f, 10f);
			}
		}

		
	}
}
