/*
 * Play sets checkThem for timeToForce seconds. During that time Update turns every listed
 * MeshRenderer back on each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ForceAEPlanesOn : Element {

	public bool checkThem = false;
	public List<MeshRenderer> aePlanes = new List<MeshRenderer>();
	public float timeToForce = 3;


	public override  void Play()
	{
		checkThem = true;
		// StopCheck is found by name through Invoke, so renaming it stops the forcing from ever
		// ending.
		Invoke ("StopCheck",timeToForce);
	}

	void StopCheck()
	{
		checkThem = false;
	}
	// Update is called once per frame
	void Update () {
	
		if(checkThem)
		foreach(MeshRenderer aePlane in aePlanes)
		{
			aePlane.enabled = true;
		}
	}
}
