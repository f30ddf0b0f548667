/*
 * Sets every GameObject in the inspector-filled list active when this component awakes.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableInGL : MonoBehaviour 
{
		public List<GameObject> disableThese = new List<GameObject>();
	void Awake ()
	{

		foreach (GameObject a in disableThese) 
		{
			a.SetActive (true);
		}


	}
}
