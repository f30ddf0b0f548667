/*
 * Builds, in one call, a starter scene hierarchy for the feed-the-monster game from inspector
 * lists. It creates a root holding the manager, a Monster, a SnapSpots group with a Plate plus one
 * snap area per listed spot, and a FoodItems group with one draggable food object per sprite set.
 * The component runs in edit mode, so ticking init in the inspector starts the build on the next
 * Update. The flag then clears itself, so each tick builds the hierarchy only once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FeedMonsterGame
{
	/// <summary>
	/// Raw and cooked sprites for one food item. Either may be left empty, and its child object is
	/// then not created.
	/// </summary>
	[System.Serializable]
	public class SpriteSet
	{
		public string name;
		public Sprite rawSprite;
		public Sprite cookedSprite;
	}
	
	/// <summary>
	/// Name and area type for an extra snap spot created next to the plate.
	/// </summary>
	[System.Serializable]
	public class SnapSpotSet
	{
		public string name;
		public SnapAreaType type;
	}

	[ExecuteInEditMode]
	public class FeedMonsterGameMaker : MonoBehaviour {

		public bool init;
		
		public List<SpriteSet> foodItemsToInit = new List<SpriteSet>();
		public List<SnapSpotSet> snapSpotsBesidesPlate = new List<SnapSpotSet>();
		
		// Update is called once per frame
		void Update () {
			if (init)
			{
				Initialize();
				init = false;
			}
		}

		void Initialize() {

			// Root objects
			GameObject root = new GameObject("FeedMonsterGame");
			FeedMonsterGameManager m = root.AddComponent<FeedMonsterGameManager>();
			
			root = new GameObject("Monster");
			// Monster requires a CircleCollider2D, so AddComponent also adds one.
			Monster monster = root.AddComponent<Monster>();
			monster.transform.parent = m.transform;
			Transform snaps = new GameObject("SnapSpots").transform;
			snaps.parent = m.transform;
			Transform food = new GameObject("FoodItems").transform;
			food.parent = m.transform;
			
			root = new GameObject("Plate");
			SnapArea plate = root.AddComponent<SnapArea>();
			// The plate's type is fixed here, not taken from the list.
			plate.type = SnapAreaType.Plate;
			plate.transform.parent = snaps;

			// Snap specs
			int i = 0;
			foreach (SnapSpotSet sp in snapSpotsBesidesPlate)
			{
				root = new GameObject(sp.name);
				SnapArea sa = root.AddComponent<SnapArea>();
				sa.type = sp.type;
				sa.transform.parent = snaps;
				
				// Extra spots sit 4 units apart on the x axis, so the third one is placed at (8,
				// 0, 0).
				sa.transform.position = new Vector3(i * 4f, 0f, 0f);
				i++;
			}

			i = 0;
			foreach (SpriteSet sp in foodItemsToInit)
			{
				
				root = new GameObject(sp.name);
				OnSnapBehaviour o = root.AddComponent<OnSnapBehaviour>();
				o.transform.parent = food;
				o.gameObject.AddComponent<CircleCollider2D>().radius = 2f;
				o.gameObject.AddComponent<GameBasics.Selectable>();
				GameBasics.DragWithMouse drag = o.gameObject.AddComponent<GameBasics.DragWithMouse>();
				drag.returnAfterDragging = false;
				// The food's own states place it once let go, so the drag leaves it no glide.
				drag.haveInertiaAfterRelease = false;
				
				if (sp.rawSprite != null)
				{
					// Raw sprite
					root = new GameObject("RawSprite");
					root.transform.parent = o.transform;
					var rawSprite = root.AddComponent<SpriteRenderer>();
					
					rawSprite.sprite = sp.rawSprite;
					// OnSnapBehaviour adds an opacity fader to this child, and to the cooked one,
					// when it wakes.
					o.rawObject = root;
					
					root.transform.localScale = new Vector3(2f,2f,1f);
				}

				if (sp.cookedSprite != null)
				{
					// Cooked sprite
					root = new GameObject("CookedSprite");
					root.transform.parent = o.transform;
					var cookedSprite = root.AddComponent<SpriteRenderer>();
					
					cookedSprite.sprite = sp.cookedSprite;
					o.cookedObject = root;
					
					root.transform.localScale = new Vector3(2f,2f,1f);
				}
				
				// Food items are laid out 4 units apart along y = -4, so the second item lands at
				// (4, -4, 0).
				o.transform.position = new Vector3(i * 4f, -4f, 0f);
				
				i++;
			}

		}
	}
}
