/*
 * Shuffles by swapping the spots of two random sets timesToMixBarrels times, 0.6 seconds apart,
 * then waits for the player's choice. Two swap numbers picked in Init pull the target into the
 * swap when it was not drawn.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BarrelsGame{
	public class MixUpBarrelsState : FSMState<BarrelsGameManager>
	{
		private int mixBarrelsIndex;
		private float mixTimer;
		private List<int> indexesToForceMoveTarget = new List<int>();

		public override void Init()
		{
			indexesToForceMoveTarget.AddRange(MathHelper.GenerateNumberOfUniqueIntsInRangeB(2, 0, owner.timesToMixBarrels));
		}

		public override void Update()
		{
			// mixTimer starts at 0, so the first swap happens on the first frame. With 13 swaps
			// the last one happens at 7.2 seconds, and the state ends 0.6 seconds later.
			mixTimer -= Time.deltaTime;
			if(mixTimer < 0)
			{
				if(mixBarrelsIndex < owner.timesToMixBarrels)
				{
					MixBarrels();
					mixBarrelsIndex++;
					mixTimer = 0.6f;
				}
				else
				{
					owner.state.ChangeState(new WaitingForUserChoiceState());
				}
			}
		}

		void MixBarrels()
		{
			int[] indexes = MathHelper.GenerateNumberOfUniqueIntsInRangeB(2, 0, owner.barrelSets.Count);
			int index1 = indexes[0];
			int index2 = indexes[1];

			int clamp = owner.barrelSets.Count - 1;
			// Clamps both indexes to the last valid position in barrelSets.
			if(index1 > clamp)
				index1 = clamp;
			if(index2 > clamp)
				index2 = clamp;

			Barrel barrel1 = owner.barrelSets[index1].barrel;
			Barrel barrel2 = owner.barrelSets[index2].barrel;

			if(indexesToForceMoveTarget.Contains(mixBarrelsIndex)
				&& barrel1 != owner.targetSet.barrel
				&& barrel2 != owner.targetSet.barrel)
			{
				barrel1 = owner.targetSet.barrel;
			}

			//failsave
			if(barrel2 == barrel1)
			{
				Debug.LogWarning("This should never happen");
				// When both picks are the same barrel, the second moves to the next set, wrapping
				// past the end.
				barrel2 = owner.barrelSets.CircularNext(ref index2).barrel;
			}

			// barrel1's spot is saved because it changes before barrel2 takes it.
			Spot spot1 = barrel1.spot;

			barrel1.ChangeSpot(barrel2.spot);
			barrel2.ChangeSpot(spot1);

			//play swoosh sound
			if(BarrelsGameManager.instance.barrelSwooshSound)
				BarrelsGameManager.instance.barrelSwooshSound.Play();
		}
	}
}
