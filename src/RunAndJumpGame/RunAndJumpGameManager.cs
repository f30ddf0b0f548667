/*
 * Holds the shared state and settings of the run-and-jump game, which the jump states reach
 * through the static instance set in Awake. The Score setter plays scoreSound when the score rises
 * and refreshes the score text. The Running setter starts or pauses background elements on a
 * change and always passes the flag on to the spawn set. Update advances the spawn set every
 * frame, so items must be assigned before Start runs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RunAndJumpGame {
	public class RunAndJumpGameManager : MonoBehaviour {
		/// <summary>
		/// Assigned in Awake; if several managers exist, the last to wake wins.
		/// </summary>
		public static RunAndJumpGameManager instance;

		public Sequence introSequence;
		public Sequence runningSequence;
		public Sequence jumpingIntroSequence;
		public Sequence jumpingOutroSequence;
		public Sequence fallingSequence;
		public Sequence victorySequence;

		public JumpBehaviour jumpBehaviour;
		
		public Transform transformToMakeJump;

		
		public float introTimeInSeconds;
		public float jumpAnimIntroAndFreezeTimeInSeconds;
		public float jumpAnimOutroTimeInSeconds;
		public float fallTimeInSeconds;
		public float victoryTimeInSeconds;

		public SoundElement scoreSound;

		public Vector3 jumpVector = Vector3.up;
		public float jumpVelocity = 4.0f;
		public float jumpGravity = 0.5f;
		public float jumpArcScale = 1.0f;

		public int scoreToWin = 15;

		public bool replayGameAfterVictory = false;

		public List<NativeAnimElement> backgroundAnimations = new List<NativeAnimElement>();
		public List<Element> backgroundPause = new List<Element>();
		public List<Element> backgroundUnPause = new List<Element>();

		public string gameName;

		private int score;

		public SpawnObjectSet items;

		public TextBoxController scoreTracker;

		private bool running;

		public int Score {
			get { return score; }
			set {
				// The sound plays only on a rise: going from 3 to 4 plays it, while a reset to 0
				// is silent.
				if (score < value && scoreSound != null) {
					Debug.Log("playing score sound");
					scoreSound.Play();
				}
				score = value;
				
				UpdateScoreText();
			}
		}

		public bool Running {
			get { return running; }
			set {

				// Backgrounds are toggled only when the value changes, but items.Running is set on
				// every assignment.
				if (running == false && value == true) {
					EnsureBackgroundsAreRunning();
				} else if (running && !value) {
					StopBackgrounds();
				}
				items.Running = value;
				running = value;
			}
		}

		void Awake () {
			instance = this;
		}

		void Start () {
			// Normalised so that JumpUp's target, jumpVector * 11, lies 11 units along the chosen
			// direction.
			jumpVector.Normalize();
			Running = true;

			UpdateScoreText();
		}

		void Update () {
			items.Update();
		}

		private void UpdateScoreText () {
			if (scoreTracker) {
				scoreTracker.content = score.ToString();
				scoreTracker.UpdateTextDuringPlay();
			}
		}

		public bool HasEnoughScoreToWin () {
			// Uses >= so a score that overshoots the target still wins.
			return score >= scoreToWin;
		}

		private void EnsureBackgroundsAreRunning () {
			foreach (var item in backgroundUnPause) {
				item.Play();
			}

			foreach (var item in backgroundAnimations) {
				item.Play();
			}
		}

		private void StopBackgrounds () {
			// Pausing plays the elements listed in backgroundPause and pauses the background
			// animations.
			foreach (var item in backgroundPause) {
				item.Play();
			}
			
			foreach (var item in backgroundAnimations) {
				item.Pause();
			}
		}
	}
}
