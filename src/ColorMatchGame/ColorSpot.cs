/*
 * A target spot whose sprite stays hidden until it is matched. A click while a picker is selected
 * compares that picker with correctColor, revealing the spot and raising MatchEvent on success, or
 * raising MismatchEvent otherwise.
 */
using System;
using UnityEngine;

namespace ColorMatchGame
{
	public class ColorSpot : MonoBehaviour 
	{
		[NonSerialized]
		public ColorPicker correctColor;

		private SpriteRenderer rend;

		private bool alreadyDone;

		void Awake()
		{
			rend = GetComponent<SpriteRenderer>();
			rend.enabled = false;
		}

		void OnMouseDown()
		{
			// A matched spot ignores later clicks, so each spot scores once.
			if (!alreadyDone)
			{
				ColorMatchGameManager instance = ColorMatchGameManager.instance;
				if (instance.currentlySelected != null)
				{
					if (instance.currentlySelected == correctColor)
					{
						SuccessfullMatch();
					}
					else
					{
						FailedMatch();
					}
				}
			}
		}

		public void SetCorrectColor(ColorPicker correctColor)
		{
			this.correctColor = correctColor;
		}

		void SuccessfullMatch()
		{
			rend.enabled = true;
			alreadyDone = true;
			Events.instance.Raise(new MatchEvent());
		}

		void FailedMatch()
		{
			Events.instance.Raise(new MismatchEvent());
		}
	}
}
