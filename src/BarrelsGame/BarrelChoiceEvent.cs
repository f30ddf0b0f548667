/*
 * Event carrying the barrel the player picked; WaitingForUserChoiceState matches it against the
 * active sets.
 */
using UnityEngine;

namespace BarrelsGame{

	public class BarrelChoiceEvent : GameEvent{

		public Barrel barrel;
	}
}
