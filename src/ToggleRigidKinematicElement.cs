/*
 * Sets body's kinematic flag to stateOnPlay on Play and to its opposite on Stop.
 */
using UnityEngine;

public class ToggleRigidKinematicElement : Element 
{
	public Rigidbody2D body;
	public bool stateOnPlay;
	public override void Play ()
	{
		body.isKinematic = stateOnPlay;
	}

	public override void Stop ()
	{
		body.isKinematic = !stateOnPlay;
	}
}
