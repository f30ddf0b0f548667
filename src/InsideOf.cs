/*
 * Tracks which game objects currently overlap this object's 2D trigger, adding each one once on
 * enter and removing it on exit, so other code can ask whether an object is inside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class InsideOf : MonoBehaviour {

	public List<GameObject> insideMe = new List<GameObject>();

	void OnTriggerEnter2D(Collider2D e){

		if(!insideMe.Contains(e.gameObject)){
			insideMe.Add(e.gameObject);
		}
	}


	void OnTriggerExit2D(Collider2D e){
		
		if(insideMe.Contains(e.gameObject)){
			insideMe.Remove(e.gameObject);
		}
	}

	public bool Contains(GameObject geo){
	
		return insideMe.Contains(geo);
	}
}
