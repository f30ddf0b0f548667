/*
 * Serializable record for one barrel, kept in BarrelsGameManager.barrelSets: the barrel, its show,
 * hide, victory and unlock sequences, its target flag and its unlock level.
 */
using UnityEngine;
using System;

namespace BarrelsGame
{
	[Serializable]
	public class BarrelSet
	{
		public string name;
		public Barrel barrel;
		public Sequence showSequence;
		public Sequence hideSequence;
		public Sequence victorySequence;
		public bool ObjectIsTarget;
		public int levelAppearsOn;
		public GameObject objectAnimationToDisable;
		[NonSerialized]
		public Spot spot;
		public Sequence unlockSequence;
	}
}
