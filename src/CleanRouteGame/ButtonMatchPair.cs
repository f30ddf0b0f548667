using System;
using gs=UnityEngine;
namespace CleanRouteGame
{
	/// <summary>
	/// A shape button and the hole it fills.
	/// </summary>
	[Serializable]
	public class ButtonMatchPair
	{
		public ShapeButton button;
		public gs.GameObject hole;

		public ButtonMatchPair(ShapeButton button, gs.GameObject hole)
		{
			this.button = button;
			this.hole = hole;
		}
	}
}
