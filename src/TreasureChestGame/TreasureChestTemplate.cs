/*
 * Builds a chest hierarchy from treasureSets when init is ticked. ExecuteInEditMode lets this
 * happen in the editor, and Update clears the flag so each tick runs Init once. Each set gets a
 * child holding a TreasureChest, and each key gets a Key child with a sprite child. Children are
 * found or made by name through tMakeChildIfDoesntExist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TreasureChestGame
{
	[ExecuteInEditMode]
	public class TreasureChestTemplate : MonoBehaviour {

		public bool openChestsOnStart;
		public bool init = false;

		//create the set to init list!
		public List<TreasureSetToInit> treasureSets = new List<TreasureSetToInit>();
	
		void Update () {
			if (init)
			{
				// The flag is cleared before building, so the build runs once per tick.
				init = false;
				Init();
			}
		}

		void Init()
		{
			int count = 0;

			//make the on start chest opener
			if (openChestsOnStart)
				transform.tMakeChildIfDoesntExist("OnStartChestOpener").gameObject.EnsureComponent<OpenChestsOnStart>();

			// make all children that have names of the treasure texts
			foreach(TreasureSetToInit set in treasureSets)
			{
				TreasureChest treasureChest = transform.tMakeChildIfDoesntExist(set.name).gameObject.EnsureComponent<TreasureChest>();
				treasureChest.lockOpenSequences = set.lockOpenSequences;
				// The keys list is cleared so that a rebuild replaces keys rather than appending
				// duplicates.
				treasureChest.keys.Clear();

				foreach(KeySetToInit key in set.keys)
				{
					Key newKey = treasureChest.transform.tMakeChildIfDoesntExist(key.keyID).gameObject.EnsureComponent<Key>();
					newKey.keyID = key.keyID;

					//add a sprite object
					Transform spriteTransform;
					// Scale and placement are set only when this call returns true. Otherwise the
					// sprite child keeps its current transform.
					if (newKey.transform.MakeChildIfDoesntExist(key.keyID+ "Sprite", out spriteTransform))
					{
						spriteTransform.localScale = new Vector3(2,2,2);
						// The world position comes from count, which runs across all sets. The
						// third key overall sits at x = 4.
						spriteTransform.position = new Vector3(2*count,0,-2);
					}

					GameObject spriteGameobject = spriteTransform.gameObject;
					newKey.spriteObject = spriteGameobject;
					//set the sprite 
					SpriteRenderer spriteRenderer = spriteGameobject.EnsureComponent<SpriteRenderer>();
					spriteRenderer.sprite = key.sprite;

					treasureChest.keys.Add(newKey);
					count++;
				}
			}

		}
	}
}
