/*
 * Player character for the flappy minigame. While it is in control, each new mouse press zeroes
 * the rigidbody's velocity and adds an upward force. Trigger contacts end the round through
 * FlappyController, and solid contacts count as hitting the ground. The body starts kinematic and
 * becomes dynamic only in EnableControll; SetStart makes it kinematic again and tweens it back to
 * its start position.
 */
using UnityEngine;


public class FlappyCaracter : MonoBehaviour 
{


	private Rigidbody2D body;
	private BoxCollider2D box;
	private bool tapped;

	public float forceUp;
	public bool inContronl = true;
	public FlappyController control;

	Vector3 startPos;

	public Sequence climb;
	public Sequence fly;
	public Sequence fall;
	public Sequence onGround;
	public Sequence upPulse;

	public void EnableControll()
	{
		inContronl = true;
		fly.Play();
		body.isKinematic = false;
	}

	public void DisableControll()
	{
		inContronl = false;
		fall.Play();
	}

	void Start () 
	{
		body = GetComponent<Rigidbody2D> ();
		// startPos is captured once here and is where SetStart returns the character.
		startPos = transform.position;
		body.isKinematic = true;
		fly.Play();
		box = GetComponent<BoxCollider2D>();
	}

	public void SetStart(float climbTime)
	{
		body.isKinematic = true;
		climb.Play();
		LeanTween.move(gameObject, startPos, climbTime).setOnComplete((object  o)=>{
			fly.Play();
		});

	}


	void Update () 
	{

		if(!inContronl)
		{
			return;
		}

		if(Input.GetMouseButtonDown(0) && !tapped )
		{
			body.velocity = Vector2.zero;
			body.AddForce(Vector2.up *forceUp);
			tapped = true;
			upPulse.Play();
		}
		if(!Input.GetMouseButtonDown(0) )
		{
			tapped = false;
		}

	}

	void OnTriggerEnter2D(Collider2D other)
	{
		print(other.name);
		control.RoundEnd();
	}

	void OnCollisionEnter2D(Collision2D coll)
	{        
        control.GroundHit();
		onGround.Play();
	}

}
