/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class SpawnItem : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
