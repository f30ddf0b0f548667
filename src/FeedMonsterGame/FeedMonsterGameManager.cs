/*
 * Shared hub for the feed-the-monster game, exposed through a static instance set in Awake. It
 * holds the safe areas, snap areas and monster that food items test against, and tracks which item
 * is dragged and which is on the plate. Snap areas report snapping and unsnapping here. The most
 * recent timer-affecting area starts the timer sequence, and the timer stops when that same area
 * is vacated.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FeedMonsterGame
{
	public class FeedMonsterGameManager : MonoBehaviour {

		/// <summary>
		/// Set in Awake, so other components should only read it from Start onward.
		/// </summary>
		public static FeedMonsterGameManager instance;

		[System.NonSerialized]
		public List<SafeArea> safeAreas = new List<SafeArea>();
		public List<SnapArea> snapAreas = new List<SnapArea>();

		[System.NonSerialized]
		public Transform plateTransform;
		[System.NonSerialized]
		public OnSnapBehaviour currentDraggingItem;
		[System.NonSerialized]
		public OnSnapBehaviour currentItemOnPlate;

		[System.NonSerialized]
		public Monster monster;

		public float foodRespawnTime = 2f;
		
		public Transform ForkToReparentToOnEating;
		public Transform MouthToReparentToOnEating;
		
		public Sequence TimerSequence;

		private SnapArea snapAreaControllingTimer;
		public Transform inPotZPositionTarget;

		public string pageName = "FeedMonsterGame";
		
		public void SnapAreaSnapped(SnapArea snap)
		{
			// Only areas marked affectsTimer take control, and each such snap replaces the
			// previous controller.
			if (snap.affectsTimer) 
			{
				snapAreaControllingTimer = snap;
				if (!!TimerSequence)
				{
					TimerSequence.Play();
				}
			}
		}

		public void SnapAreaUnsnapped(SnapArea snap)
		{
			// A snap area that is not the current controller leaves the timer running when
			// emptied.
			if (snapAreaControllingTimer == snap)
			{
				snapAreaControllingTimer = null;
				if (!!TimerSequence)
				{
					TimerSequence.StopAll();
				}
			}
		}
		
		public void TimerClickedOn()
		{
			// Clearing the controller means a later unsnap no longer stops the timer.
			snapAreaControllingTimer = null;
		}
		
		void Awake() {
			instance = this;
		}
		
		public bool WithinRangeOfSafeAreas(Transform trans)
		{
			foreach (SafeArea sa in safeAreas)
			{
				if (Within2DRangeOfSafeArea(trans, sa))
				{
					return true;
				}
			}
			return false;
		}
		
		public bool WithinRangeOfMonsterArea(Transform t)
		{
			return monster.TestInRange(t);
			
		}
		
		/// <summary>
		/// Returns the first empty area, in list order, whose centre lies within its radius, or
		/// null when none qualifies. Filled areas are skipped even when closer.
		/// </summary>
		public SnapArea GetUnfilledSnapAreaInRange(Transform trans)
		{
			foreach (SnapArea sa in snapAreas)
			{
				if (sa.objectCurrentlySnapped != null)
				{
					continue;
				}
				if (Within2DRangeOfSnapArea(trans, sa))
				{
					return sa;
				}
			}
			return null;
		}
		
		bool Within2DRangeOfSafeArea(Transform trans, SafeArea safeArea)
		{
			
			// The comparison is strict, so an item exactly at the radius counts as outside.
			return MathHelper.Distance2D(trans.position, safeArea.cachedTransform.position) < safeArea.Radius;
		}
		
		bool Within2DRangeOfSnapArea(Transform trans, SnapArea snapArea)
		{
			return MathHelper.Distance2D(trans.position, snapArea.cachedTransform.position) < snapArea.Radius;
		}
		
	}
}
