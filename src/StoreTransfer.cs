/*
 * Defines a component whose Start and Update methods are empty.
 */
using UnityEngine;

public class StoreTransfer : MonoBehaviour {
    
    void Start () 
    {		
	}
	
    void Update () 
    {        
	}
}
