/*
 * Tracks names already delivered; HasRecived both checks and records, so the first call with a
 * name returns false and every later call returns true.
 */
using UnityEngine;
using System.Collections.Generic;

public class CowRecivedThis : MonoBehaviour 
{
	public List<string> recived = new List<string>(); 
	
	public bool HasRecived ( string name ) 
	{	
		if ( recived.Contains(name) ) 
		{
			return true; 
		} else {
			recived.Add(name); 
			return false; 
		}
	}
}
