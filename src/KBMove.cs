/*
 * Moves a Rigidbody2D from virtual-joystick axes each frame, with Horizontal shifting x and
 * Vertical shifting y, and fires startMove and stopMove when motion begins or ends. Only the
 * larger of the two per-frame steps is applied, so the body never moves diagonally.
 */
using CnControls;
using UnityEngine;
using System;

public class KBMove : MonoBehaviour 
{

	public Action stopMove;
	public Action startMove;

	Rigidbody2D rb2d;
	Transform t;

	bool animPlaying;

	public float speed = 10.0F;
	public float rotationSpeed = 10.0F;
	// Use this for initialization
	void Start () 
	{
		rb2d = GetComponent<Rigidbody2D>();
			t = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float translation = CnInputManager.GetAxis("Vertical") * speed;
		float rotation = CnInputManager.GetAxis("Horizontal") * rotationSpeed;

		translation *= Time.deltaTime;
		rotation *= Time.deltaTime;

		if(translation !=0 || rotation != 0)
		{
			if(!animPlaying)
			{
				startMove();
				animPlaying = true;
			}
		}

		if(animPlaying && translation == 0 && rotation == 0)
		{
			stopMove();
			animPlaying = false;
		}

		// A tie keeps the vertical step.
		if(Math.Abs(translation) < Math.Abs(rotation))
		{
			translation = 0;
		}
		else
		{
			rotation = 0;
		}

		rb2d.MovePosition(new Vector2(t.position.x + rotation , t.position.y + translation));
	}
}
