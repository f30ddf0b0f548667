/*
 * Sets up the run-and-jump game in the editor: ticking init makes the next Update call Initialize
 * once. Initialize gets a RunAndJumpGameManager, copies the sequences and the jump transform onto
 * it, and fills timing fields from sequence lengths. It creates a "JumpBehaviour" child with a
 * collider and trigger if none exists. Each object in disabledObjectsToSpawn is given its movement
 * and spawn components, moved under "Items" and registered in the manager's spawn set.
 */
using UnityEngine;
using GameBasics;
using System.Collections.Generic;

namespace RunAndJumpGame {
	[ExecuteInEditMode]
	public class RunAndJumpGameMaker : MonoBehaviour {

		public Sequence introSequence;
		public Sequence runningSequence;
		public Sequence jumpingIntroSequence;
		public Sequence jumpingOutroSequence;
		public Sequence fallingSequence;
		public Sequence victorySequence;
		
		public Transform transformToMakeJump;

		public Transform itemSpawnPoint;

		public List<GameObject> disabledObjectsToSpawn = new List<GameObject>();

		public bool init = false;

		void Update() {
			if (init) {
				Initialize();
				init = false;
			}	
		}

		private void Initialize() {
			var gameTransform = this.transform;

			var manager = gameObject.EnsureComponentB<RunAndJumpGameManager>();
			manager.introSequence = introSequence;	
			manager.runningSequence = runningSequence;
			manager.jumpingIntroSequence = jumpingIntroSequence;
			manager.jumpingOutroSequence = jumpingOutroSequence;
			manager.fallingSequence = fallingSequence;
			manager.victorySequence = victorySequence;
			manager.transformToMakeJump = transformToMakeJump;

			// A zero value is treated as unset, so hand-tuned values survive; fall and intro times
			// below are recomputed on every run.
			if (manager.jumpAnimIntroAndFreezeTimeInSeconds == 0f) {
				manager.jumpAnimIntroAndFreezeTimeInSeconds = jumpingIntroSequence.GetLengthInSeconds();
			}

			if (manager.jumpAnimOutroTimeInSeconds == 0f) {
				manager.jumpAnimOutroTimeInSeconds = jumpingOutroSequence.GetLengthInSeconds();
			}
			
			if (manager.victoryTimeInSeconds == 0f) {
				manager.victoryTimeInSeconds = victorySequence.GetLengthInSeconds();
			}

			manager.fallTimeInSeconds = fallingSequence.GetLengthInSeconds();
			manager.introTimeInSeconds = introSequence.GetLengthInSeconds();

			var jumpObjectTransform = gameTransform.FindChild("JumpBehaviour");
			// The JumpBehaviour and eventCollider references are assigned only when this child is
			// newly created; an existing child leaves them as they are.
			if (jumpObjectTransform == null) {
				jumpObjectTransform = (new GameObject("JumpBehaviour")).transform;
				jumpObjectTransform.parent = gameTransform;
				manager.jumpBehaviour = jumpObjectTransform.gameObject.AddComponent<JumpBehaviour>();
				jumpObjectTransform.gameObject.AddComponent<BoxCollider2D>();
				manager.jumpBehaviour.eventCollider = jumpObjectTransform.gameObject.AddComponent<EventColliderTrigger>();
			}

			Transform itemsTransform;
			gameTransform.MakeChildIfDoesntExist("Items", out itemsTransform);
			if (manager.items == null) {
				manager.items = new SpawnObjectSet();
				manager.items.itemSpawnPoint = itemSpawnPoint;
			}
			// The list is cleared and refilled so that running Initialize again does not register
			// items twice.
			manager.items.objectsToSpawn.Clear();

			foreach (var item in disabledObjectsToSpawn) {
				item.EnsureComponentB<MoveConstant>();
				var available = item.EnsureComponentB<AvailableToSpawn>();
				item.EnsureComponentB<WhenOutside>();
				item.EnsureComponentB<SetAvailableWhenOutside>();
				item.EnsureComponentB<SetMoveConstantToZeroWhenOutside>();

				item.transform.parent = itemsTransform;
				manager.items.objectsToSpawn.Add(available);
			}

			// The offset (25, 25, 0) from the game's position is applied only when this call
			// returns true.
			if (gameTransform.MakeChildIfDoesntExist("ItemSpawnLocation", out jumpObjectTransform)) {
				jumpObjectTransform.position = gameTransform.position + new Vector3(25f,25f,0f);
			}
			// This overrides the itemSpawnPoint copied from the field when the set was created.
			manager.items.itemSpawnPoint = jumpObjectTransform;
		}
	}
}
