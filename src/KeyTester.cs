/*
 * Marks each listed key ID as found in PlayerPrefs on Awake, using the same "Key" prefix that the
 * key scripts check.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyTester: MonoBehaviour {

	public List<string> keyIDsToRaiseOnAwake = new List<string>();

	void Awake(){

		foreach(string item in keyIDsToRaiseOnAwake){

			PlayerPrefs.SetInt("Key"+item, 1);

		}

	}
}
