/*
 * A key indicator: CheckIfFound sets keyFound and shows its sprite once PlayerPrefs holds the
 * matching "Key" plus keyID entry.
 */
using UnityEngine;
using System;

namespace TreasureChestGame
{
	[Serializable]
	public class Key : MonoBehaviour {

		public string keyID;

		public GameObject spriteObject;

		[NonSerialized]
		public bool keyFound = false;

		public void CheckIfFound(){

			if(PlayerPrefs.HasKey("Key" + keyID)){

				keyFound = true;
				spriteObject.SetActive(true);

			}


		
		}


	}
}
