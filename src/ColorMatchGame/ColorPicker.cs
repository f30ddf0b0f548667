/*
 * A selectable color. Start adds a hidden child sprite as the selection highlight. A click hides
 * the manager's current picker's highlight, then records this picker and shows its own.
 */
using UnityEngine;
using GameBasics;

namespace ColorMatchGame
{
	public class ColorPicker : MonoBehaviour 
	{
		public Sprite selectedSprite;
		private SpriteRenderer selectedRenderer;

		void Start () 
		{
			GameObject selected = new GameObject("select");
			// The parent is set first, so the zero local position and unit scale place the
			// highlight exactly over the picker.
			selected.transform.parent = transform;
			selected.transform.localScale = new Vector3(1, 1, 1);
			selected.transform.localPosition = new Vector3(0, 0, 0);
			selectedRenderer = selected.AddComponent<SpriteRenderer>();
			selectedRenderer.sprite = selectedSprite;
			selectedRenderer.enabled = false;
		}

		public void Deselect()
		{
			selectedRenderer.enabled = false;
		}

		void Select()
		{
			ColorMatchGameManager.instance.currentlySelected = this;
			selectedRenderer.enabled = true;
		}

		void Update () 
		{
			
		}

		void OnMouseDown()
		{
			ColorMatchGameManager instance = ColorMatchGameManager.instance;
			// Clicking the already selected picker deselects and then reselects it, so it stays
			// selected.
			if (instance.currentlySelected != null)
			{
				instance.currentlySelected.Deselect();
			}
			Select();
		}
	}
}
