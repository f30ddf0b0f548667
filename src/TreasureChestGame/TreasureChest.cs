/*
 * A chest listens for a string event named after its own game object. On each event it recounts
 * its found keys, plays the lock sequence for that count, and enables its button once every key is
 * found.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TreasureChestGame{
	public class TreasureChest : MonoBehaviour {

		public List<Key> keys = new List<Key>();
		public List<Sequence> lockOpenSequences = new List<Sequence>();

        public static bool ButtonPressedThisPage;

		public GameObject buttonToEnableOnOpen;

		bool shouldUnlock;

		int numOfFoundKeys;

		void OnEnable(){

			StringEvents.instance.AddListener(gameObject.name, OnChestOpenEvent);

			// A static flag shared by all chests; every enable resets it to false.
			ButtonPressedThisPage = false;
		}

		void OnDisable(){

			StringEvents.instance.RemoveListener(gameObject.name, OnChestOpenEvent);

		}

		void OnChestOpenEvent(object args)
        {
			

			CheckAllKeys();
			TryOpenChest();
        }

		void CheckAllKeys(){

			numOfFoundKeys = 0;

			foreach(Key item in keys){

				item.CheckIfFound();

				if(item.keyFound){

					numOfFoundKeys+=1;

				}
			}


		}

		void TryOpenChest(){

			Debug.Log("Trying to open chest" + numOfFoundKeys);

			// With 2 keys found, it plays the second sequence (index 1). Zero found plays nothing,
			// and so does a count past the list or a null entry.
			if(numOfFoundKeys > 0 && lockOpenSequences.Count >= numOfFoundKeys && lockOpenSequences[numOfFoundKeys-1]!=null){
				lockOpenSequences[numOfFoundKeys-1].Play();
			}

			if(numOfFoundKeys == keys.Count){
				buttonToEnableOnOpen.SetActive(true);
			}

		 }

		
	}

}
