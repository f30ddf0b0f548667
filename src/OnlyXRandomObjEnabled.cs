/*
 * Each time the component is enabled, it hides every listed object and calls Shuffle on the list.
 * It then re-activates the first enableNum objects in list order, or all of them if the list is
 * shorter.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Random=UnityEngine.Random;
using Object = UnityEngine.Object;



public class OnlyXRandomObjEnabled : MonoBehaviour 
{
	public List<GameObject> objList = new List<GameObject>();
	public int enableNum = 5;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void OnEnable ()
	{
		foreach(var o in objList)
		{
			o.SetActive(false);
		}
		
		objList.Shuffle();
		
		int x = 0;
		foreach(var o in objList)
		{
			if(x == enableNum)
			{
				break;
			}
			o.SetActive(true);
			x++;
		}
	}
}
