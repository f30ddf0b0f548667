using System;
using gs=UnityEngine;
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
		public gs.Sprite buttonSprite;
		public gs.Sprite holeSprite;
	}
}
