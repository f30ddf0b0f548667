/*
 * A serializable record pairing a point number with its object and particle player.
 */
using System;
using UnityEngine;
using GameBasics;
namespace dotsGame
{
	[Serializable]
	public class DotPoint
	{
		public int pointNum;
		public GameObject geo;
		public ParticlePlayer player;
	}
}
