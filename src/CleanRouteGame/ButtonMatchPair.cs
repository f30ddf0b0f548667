using System;
using UnityEngine;
namespace CleanRouteGame
{
	/// <summary>
	/// A shape button and the hole it fills.
	/// </summary>
	[Serializable]
	public class ButtonMatchPair
	{
		public ShapeButton button;
		public GameObject hole;

		public ButtonMatchPair(ShapeButton button, GameObject hole)
		{
			this.button = button;
			this.hole = hole;
		}
	}
}
