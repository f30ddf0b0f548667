using System;
using UnityEngine;
namespace CleanRouteGame
{
	/// <summary>
	/// Init input for one shape: the button's sprite and its hole's sprite; name prefixes the
	/// generated Button and Hole children.
	/// </summary>
	[Serializable]
	public class SpritePairToInit
	{
		public string name;
		public Sprite buttonSprite;
		public Sprite holeSprite;
	}
}
