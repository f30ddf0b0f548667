/*
 * Runs the barrel game as a state machine over the configured barrel sets. Awake records the
 * target set, hides each set's extra object and measures the barrels' height range. Start begins
 * with InitialRevealState and hides sets locked above the current difficulty. Update ticks the
 * machine, then barrelCheck. States read and change difficultyLevel, targetSet and wrongSet
 * through their owner.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace BarrelsGame
{
	public class BarrelsGameManager : MonoBehaviour {

		public static BarrelsGameManager instance;
		public FiniteStateMachine<BarrelsGameManager> state;
		public List<BarrelSet> barrelSets = new List<BarrelSet>();
		/// <summary>
		/// Holds sets whose levelAppearsOn is above difficultyLevel; removing them from barrelSets
		/// keeps them out of mixing and choosing.
		/// </summary>
		private List<BarrelSet> inactiveBarrelSets = new List<BarrelSet>();
		public int timesToMixBarrels = 13;

		public Sequence resetButtonAnimSequence;
		public GameObject resetButtonToDisable;
		public Element barrelSwooshSound;

		public Sequence lossSoundSequence;
		[NonSerialized]
		public int difficultyLevel;
		[NonSerialized]
		public BarrelSet targetSet;
		[NonSerialized]
		public BarrelSet wrongSet;

		[NonSerialized]
		public float maxYPosition = float.NegativeInfinity;

		[NonSerialized]
		public float minYPosition = float.PositiveInfinity;

		public float maxBarrelZOffset = 10f;
		[NonSerialized]
		public float baseZPosition;

		public float delayUntilShowOthers = 3f;
		public float delayWhileShowingOthers = 6f;
		public float delayToRevealTarget = 3f;
		public bool dontShowOthersOnWin;

		public float delayToPlayLossSound = 2f;

		public bool reduceOneLevelOnFail;
		public string pageName = "BarrelsGame";


		public Sequence useThisIntro;

		public List<Element> progressCount = new List<Element>();
		public List<Element> progressReduce = new List<Element>();
		private int lastDifficultyLevel = 0;

		/// <summary>
		/// A single pending action polled each frame; it defaults to a no-op and resets itself
		/// after firing.
		/// </summary>
		private Action barrelCheck = () => {};

		void Awake()
		{
			instance = this;
			// Requires at least one configured set with a barrel.
			baseZPosition = barrelSets[0].barrel.transform.position.z;
			//get the target, and disable the extra objects
			foreach(BarrelSet set in barrelSets)
			{
				// If several sets are flagged as the target, the last one in the list wins.
				if(set.ObjectIsTarget)
					targetSet = set;
				
				if(set.objectAnimationToDisable)
					set.objectAnimationToDisable.SetActive(false);
				

				if(set.barrel.transform.position.y > maxYPosition)
					maxYPosition = set.barrel.transform.position.y;
				
				if(set.barrel.transform.position.y < minYPosition)
					minYPosition = set.barrel.transform.position.y;
			}
		}

		void Start () {
			state = new FiniteStateMachine<BarrelsGameManager>(this);
			state.ChangeState(new InitialRevealState());
			// difficultyLevel is 0 here, so every set with levelAppearsOn above 0 is hidden before
			// play.
			SortBarrelsByLevel();
		}

		void Update () {
			state.Update();
			barrelCheck();
		}

		void OnDisable()
		{
			instance = null;
			state.ChangeState(new GameOver());
		}

		public void SortBarrelsByLevel()
		{
			// Unlocks sets that are now within the level. i steps back after each RemoveAt so the
			// element shifted into slot i is still checked.
			for (int i = 0; i < inactiveBarrelSets.Count; i++) {
				if(inactiveBarrelSets[i].levelAppearsOn <= difficultyLevel)
				{
					inactiveBarrelSets[i].barrel.gameObject.SetActive(true);
					barrelSets.Add(inactiveBarrelSets[i]);

					// Unlock sequences play only after a level-up, never for sets available at
					// level 0.
					if(difficultyLevel > 0 && inactiveBarrelSets[i].unlockSequence)
						inactiveBarrelSets[i].unlockSequence.Play();
					
					inactiveBarrelSets.RemoveAt(i);
					i--;
				}
			}

			for (int i = 0; i < barrelSets.Count; i++) {
				if(barrelSets[i].levelAppearsOn > difficultyLevel)
				{
					var temp = barrelSets[i];

					// A barrel whose show sequence is still playing is deactivated by barrelCheck
					// once it stops; a later assignment replaces the pending check.
					if(temp.showSequence.IsPlaying)
					{
						barrelCheck = () => 
						{
							if(!temp.showSequence.IsPlaying)
							{	
								temp.barrel.gameObject.SetActive(false);
								barrelCheck = () => {};
							}
						};
					}
					else
					{
						temp.barrel.gameObject.SetActive(false);
					}

					inactiveBarrelSets.Add(barrelSets[i]);
					barrelSets.RemoveAt(i);
					i--;
				}
			}

			// Reached on every call once all sets are unlocked.
			if(inactiveBarrelSets.Count == 0)
			{
				AnalyticsEvents.GameWin(pageName);
			}
		}

		public void ProgressAnim()
		{
			// Plays the step for the level just left: rising from 1 to 2 plays progressCount[1].
			if(difficultyLevel > lastDifficultyLevel)
			{
				progressCount[lastDifficultyLevel].Play();
			}
			lastDifficultyLevel = difficultyLevel;
		}

		public void ProgressRevAnim()
		{
			if(difficultyLevel < lastDifficultyLevel)
			{
				if(lastDifficultyLevel > progressReduce.Count - 1)
				{
					lastDifficultyLevel = progressReduce.Count - 1;
				}
				// Falling from 2 to 1 plays progressReduce[1].
				progressReduce[difficultyLevel].Play();
				print(progressReduce[lastDifficultyLevel].gameObject.name);
			}
			else
			{
				print("Difficulty unchanged");
			}
			lastDifficultyLevel = difficultyLevel;
		}
	}
}
