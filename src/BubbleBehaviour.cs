/*
 * Floats a bubble with a constant upward force and a sideways force that swings between -1 and 1.
 * The swing reverses at a limit or once horizontal speed passes 0.5. The collider stays off for
 * the first second. The bubble is destroyed above y 20 or on touching a ceiling-tagged object.
 */
using UnityEngine;

public class BubbleBehaviour : MonoBehaviour {

	Rigidbody2D rigid;
	float currentsidewaysforce;
	bool forceGrowingLeft = true;

	float upwardsForce = 0.3f;

	bool enabledCollider;

	float enableColliderTimer = 1;
	// Use this for initialization
	void Start () {
		rigid = GetComponent<Rigidbody2D>();
		// Stays off until enableColliderTimer runs out in Update.
		GetComponent<Collider2D>().enabled=false;

		rigid.drag = 1;
	}
	
	// Update is called once per frame
	void Update () {

		if (forceGrowingLeft)
		{
			// The swing changes at 0.5 per second, so a full sweep from -1 to 1 takes about 4
			// seconds unless velocity reverses it sooner.
			currentsidewaysforce-=Time.deltaTime*0.5f;
			if (rigid.velocity.x < -0.5 || currentsidewaysforce<-1)
			{
				forceGrowingLeft=false;
			}
		}
		else{
			currentsidewaysforce+=Time.deltaTime*0.5f;
			if (rigid.velocity.x > 0.5 || currentsidewaysforce>1)
			{
				forceGrowingLeft=true;
			}
		}

		if (transform.position.y > 20)
		{
			Destroy(gameObject);
		}


		if (enabledCollider == false)
		{
			enableColliderTimer -= Time.deltaTime;
			if (enableColliderTimer < 0)
			{
				GetComponent<Collider2D>().enabled=true;
				enabledCollider = true;
			}
		}
	}

	void FixedUpdate()
	{
		rigid.AddForce(new Vector2(currentsidewaysforce, upwardsForce));
	}

	void OnCollisionEnter2D(Collision2D coll)
	{

		if (coll.gameObject.tag == "ceiling")
		{
			Destroy(gameObject);
		}
	}
}
