/*
 * Builds or refreshes the barrel game setup from the inspector. Setting init runs Initialize once.
 * Initialize finds or adds a BarrelsGameManager. For each BarrelSetToInit it reuses the manager's
 * set with the same name or appends a new one, and gives the barrel a Barrel and a BoxCollider2D.
 * It then builds up, down and show sequences, plus victory for the target, as children of the
 * barrel. Existing children named upSEQ, downSEQ, showSEQ and victorySEQ are reused, so running it
 * again does not recreate them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BarrelsGame
{
	/// <summary>
	/// ExecuteInEditMode lets Update run in the editor, so ticking init builds the setup without
	/// entering play mode.
	/// </summary>
	[ExecuteInEditMode]
	public class BarrelsGameMaker : MonoBehaviour {

		public int BarrelUpStartFrameToInit;
		public int BarrelUpEndFrameToInit;
		public int BarrelDownStartFrameToInit;
		public int BarrelDownEndFrameToInit;
		public bool init;
		public List<BarrelSetToInit> barrelSetsToInit = new List<BarrelSetToInit>();

		void Start () {
			
		}

		void Update () {
			// The flag is cleared after one run, so each tick of the checkbox builds once.
			if(init == true)
			{
				Initialize();
				init = false;
			}
		}

		private void Initialize()
		{
			// Any manager already in the scene is reused; one is added to this object only when
			// none exists.
			BarrelsGameManager manager = FindObjectOfType<BarrelsGameManager>();
			if (!manager){
				manager = gameObject.AddComponent<BarrelsGameManager>();
			}

			foreach (BarrelSetToInit initSet in barrelSetsToInit) {

				// Sets are matched by name, so renaming an init entry appends a new set instead of
				// updating the old one.
				BarrelSet barrelSet = FindBarrelSetWithName(initSet.name, manager);

				if(barrelSet == null)
				{
					barrelSet = new BarrelSet();
					barrelSet.name = initSet.name;
					manager.barrelSets.Add(barrelSet);
				}

				// The component and collider are added only when missing, so repeated runs keep
				// the existing ones.
				if(!barrelSet.barrel) {
					barrelSet.barrel = initSet.BarrelObj.AddComponent<Barrel>();
				
					if(!barrelSet.barrel.GetComponent<BoxCollider2D>())
						barrelSet.barrel.gameObject.AddComponent<BoxCollider2D>();
				}

				InitSequences(barrelSet, initSet);

				// Both values are overwritten on every run; levelAppearsOn and unlockSequence are
				// left unchanged.
				barrelSet.ObjectIsTarget = initSet.ObjectIsTarget;
				barrelSet.objectAnimationToDisable = initSet.objectAnimationToDisable;

			}
		}

		/// <summary>
		/// Returns the first set with a matching name, or null when none matches.
		/// </summary>
		private BarrelSet FindBarrelSetWithName(string name, BarrelsGameManager manager)
		{
			foreach(BarrelSet set in manager.barrelSets)
			{
				if(set.name == name)
					return set;
			}
			return null;
		}

		/// <summary>
		/// Up and down must exist first, because show and victory embed their PlaySequenceElements.
		/// Reparenting under the barrel lets the FindChild lookups succeed on the next run.
		/// </summary>
		private void InitSequences(BarrelSet barrelSet, BarrelSetToInit initSet)
		{
			Transform barrelTransform = barrelSet.barrel.transform;

			//if it doesnt have, create
			Transform up = barrelTransform.FindChild("upSEQ");
			if(!up)
				up = CreateUpSequence(initSet);
			
			Transform down = barrelTransform.FindChild("downSEQ");
			if(!down)
				down = CreateDownSequence(initSet);

			Transform show = barrelTransform.FindChild("showSEQ");
			if(!show)
				show = CreateShowSequence(initSet, up.GetComponent<PlaySequenceElement>(), down.GetComponent<PlaySequenceElement>());

			up.parent = barrelTransform;
			down.parent = barrelTransform;
			show.parent = barrelTransform;

			barrelSet.showSequence = show.GetComponent<Sequence>();
			// When no hide sequence is set, hiding falls back to replaying the show sequence.
			if(!barrelSet.hideSequence)
				barrelSet.hideSequence = barrelSet.showSequence;

			if(initSet.ObjectIsTarget)
			{
				Transform victory = barrelTransform.FindChild("victorySEQ");
				if(victory == null)
					victory = CreateVictorySequence(initSet, up.GetComponent<PlaySequenceElement>(), down.GetComponent<PlaySequenceElement>());
				victory.parent = barrelTransform;
				barrelSet.victorySequence = victory.GetComponent<Sequence>();
			}
		}

		/// <summary>
		/// The PlaySequenceElement points at its own sequence so up can be placed inside show and
		/// victory. The optional object is enabled when up plays.
		/// </summary>
		private Transform CreateUpSequence(BarrelSetToInit initSet)
		{
			//create up
			Sequence seq = Sequence.CreateNewWithElement("upSEQ", initSet.BarrelAnimation, BarrelUpStartFrameToInit, BarrelUpEndFrameToInit);
			PlaySequenceElement seqEl = seq.gameObject.AddComponent<PlaySequenceElement>();
			seqEl.sequenceToPlay = seq;

			//add children
			if(initSet.objectAnimationToDisable)
				seq.objectsToEnableOnPlay.Add(initSet.objectAnimationToDisable);
			
			return seq.transform;
		}

		/// <summary>
		/// Mirrors CreateUpSequence with the down frame range. When there is an object to hide, it
		/// is disabled on stop and the sequence is one frame shorter.
		/// </summary>
		private Transform CreateDownSequence(BarrelSetToInit initSet)
		{
			//create down
			Sequence seq = Sequence.CreateNewWithElement("downSEQ", initSet.BarrelAnimation, BarrelDownStartFrameToInit, BarrelDownEndFrameToInit);
			PlaySequenceElement seqEl = seq.gameObject.AddComponent<PlaySequenceElement>();
			seqEl.sequenceToPlay = seq;

			//add children
			if(initSet.objectAnimationToDisable)
			{
				seq.durationInFrames -= 1;
				seq.objectsToDisableOnStop.Add(initSet.objectAnimationToDisable);
			}

			return seq.transform;
		}

		private Transform CreateShowSequence(BarrelSetToInit initSet, PlaySequenceElement upElement, PlaySequenceElement downElement)
		{
			//create show
			Sequence seq = Sequence.CreateNew("showSEQ");

			// Each part counts as its length minus two, so neighbouring parts overlap by two
			// frames. For example, up 12, object 20 and down 10 frames give offsets 0, 10 and 28.
			int upDurationInSeconds = upElement.GetComponent<Sequence>().durationInFrames - 2;
			int centerDurationInSeconds = initSet.objectSequence.durationInFrames - 2;
			int downDurationInSeconds = downElement.GetComponent<Sequence>().durationInFrames - 2;


			PlaySequenceElement pelSeq = initSet.objectSequence.EnsurePlaySequenceElement();
			seq.AddElement(upElement, 0);
			seq.AddElement(pelSeq, upDurationInSeconds);
			seq.AddElement(downElement, upDurationInSeconds + centerDurationInSeconds);
			// Adding two back ends the sequence with the down part: 10 + 18 + 8 + 2 = 38 frames.
			seq.durationInFrames = upDurationInSeconds + centerDurationInSeconds + downDurationInSeconds + 2;

			return seq.transform;
		}

		/// <summary>
		/// Same layout as CreateShowSequence, with the object's victory sequence in the middle.
		/// </summary>
		private Transform CreateVictorySequence(BarrelSetToInit initSet, PlaySequenceElement upElement, PlaySequenceElement downElement)
		{
			//create victory
			Sequence seqVictory = Sequence.CreateNew("victorySEQ");

			int upDurationInSeconds = upElement.GetComponent<Sequence>().durationInFrames - 2;
			int centerDurationInSeconds = initSet.objectVictorySequence.durationInFrames - 2;
			int downDurationInSeconds = downElement.GetComponent<Sequence>().durationInFrames - 2;

			PlaySequenceElement pelSeq = initSet.objectVictorySequence.EnsurePlaySequenceElement();
			seqVictory.AddElement(upElement, 0);
			seqVictory.AddElement(pelSeq, upDurationInSeconds);
			seqVictory.AddElement(downElement, upDurationInSeconds + centerDurationInSeconds);
			seqVictory.durationInFrames = upDurationInSeconds + centerDurationInSeconds + downDurationInSeconds + 2;	

			return seqVictory.transform;
		}
	}
}
