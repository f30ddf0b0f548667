/*
 * Runs the clean-route minigame. While the goat is running or jumping, Update counts down a random
 * timer and activates a random disabled pool object, which becomes nextObject or waits in a queue
 * behind it. Pressing the shape button paired with nextObject arms its DisableAfterATime, plays
 * the shine effects, advances the queue and adds a point; reaching scoreNeededToWin hands off to
 * the goat's victory. After each queue change the jump button is shown only if nextObject is a
 * hill. In the editor, ticking init builds the child objects, pool and match pairs from the sprite
 * lists, and other scripts reach the manager through the static instance set in Awake.
 */
using GameBasics;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CleanRouteGame
{
	[ExecuteInEditMode]
	public class CleanRouteGameManager : MonoBehaviour 
	{
		/// <summary>
		/// The fields ending in ToInit are read only by Init and its helpers when the scene is
		/// built in the editor.
		/// </summary>
		public List<SpritePairToInit> spritePairsToInit = new List<SpritePairToInit>();
		public List<Sprite> hillSpritesToInit = new List<Sprite>();
		public Sprite jumpButtonSpriteToInit;
		public Transform transformToUseForJumpingToInit;
		public Transform transformToUseForBadGuyToInit;
		/// <summary>
		/// Inspector toggle: outside play mode, the next Update runs Init and clears the toggle
		/// again.
		/// </summary>
		public bool init;

		/// <summary>
		/// Seconds from the start of a jump until JumpingState plays the jump outro.
		/// </summary>
		public float timeToWaitForJumpOutro = 1.9f;
		public float fallTime = 1.9f;
		public float getUpTime = 1f;
		/// <summary>
		/// Seconds the goat keeps running after victory is triggered before VictoryState begins,
		/// counted in GoatBehaviour.distanceRunSinceVictory.
		/// </summary>
		public float extraTimeForVictory = 4f;

		public List<NativeAnimElement> backgroundAnims = new List<NativeAnimElement>();
		/// <summary>
		/// Each pair links a shape button to the hole it fills; InitMatchPairs rebuilds this list.
		/// </summary>
		public List<ButtonMatchPair> matchPairs = new List<ButtonMatchPair>(); 
		/// <summary>
		/// Objects the goat must jump over rather than fill; EnableDisableJumpButton checks against
		/// this list.
		/// </summary>
		public List<GameObject> hillObjects = new List<GameObject>();

		public GameObject ResetButton;
		public static CleanRouteGameManager instance;

		#region sequences
		public Sequence GoatRunningSequence;
		public Sequence GoatJumpIntroSequence;
		public Sequence GoatJumpOutroSequence;
		public Sequence GoatFallingSequence;
		public Sequence GoatGetUpSequence;
		public Sequence GoatVictorySequence;
		public Sequence GoatLossSequence;
		public Sequence BadGuyChaseSequence;
		public Sequence BadGuyOnLossSequence;
		public Sequence BaddGuyOnVictorySequence;
		#endregion

		#region score textBox
		public TextBoxController scoreTextBox;
		private int currentScore;
		#endregion

		#region sequences
		public Sequence holeShineSequence;
		public GameBasics.MatchMoveConstantElement holeShineMatchMoveConstant;
		public Sequence buttonShineSequence;
		public Transform buttonShineTransform;
		public Vector3 buttonShineOffset;
		private Transform currentButton;
		#endregion

		#region holes
		/// <summary>
		/// Holds both holes and hills; SpawnHole only picks entries that are disabled.
		/// </summary>
		public GameBasics.GameObjectPool holesObjectPool;
		public float minTimeBetweenHoles = 3f;
		public float maxTimeBetweenHoles = 6f;
		/// <summary>
		/// Seconds a filled hole stays visible before its DisableAfterATime deactivates it.
		/// </summary>
		public float delayToDisableHole = 0.5f;
		public GameObject jumpButton;
		#endregion

		#region play stuff

		public GoatBehaviour goatBehaviour;
		public BadGuyBehaviour badGuy;


		public string pageName = "CleanRouteGame";
		public int scoreNeededToWin = 100;


		#region private variables
		private float spawnHoleTimer;
		/// <summary>
		/// The object the player must deal with next, or null when nothing is pending; later spawns
		/// wait in nextObjectQueue in spawn order.
		/// </summary>
		private GameObject nextObject;
		private Queue<GameObject> nextObjectQueue = new Queue<GameObject>();
		#endregion

		void Awake()
		{
			instance = this;

			// Seeded here so the first hole appears after a random delay rather than on the first
			// frame.
			spawnHoleTimer = GetRandomTimeForHoles();
		}
		void Start () 
		{
			ResetButton.SetActive(false);
		}
		void Update () 
		{
			// ExecuteInEditMode makes Update run in the editor too; this branch keeps gameplay
			// apart from the editor-only init toggle.
			if (Application.isPlaying)
			{
				// state stays null until GoatBehaviour.Start creates the state machine, so this
				// check avoids reading it too early.
				if(goatBehaviour.state != null)
				{
					// Spawning stops while the goat is hit, getting up, or in the loss or victory
					// state.
					if(goatBehaviour.state.State.GetType() == typeof(RunningState) || goatBehaviour.state.State.GetType() == typeof(JumpingState))
					{
						SpawnHoles();
					}
				}
			}
			else
			{
				if(init)
				{
					Init();
					init = false;
				}
			}
		}

		public void IncrementScore()
		{
			// Once victory is pending, further points are dropped, so with scoreNeededToWin 100
			// only the 100th point calls PlayVictory until a reset clears the flag.
			if (!goatBehaviour.waitingForVictory)
			{
				currentScore++;
				UpdateScoreText();
				if (currentScore == scoreNeededToWin)
				{
					PlayVictory();
				}
			}
		}


		/// <summary>
		/// Called from GoatBehaviour.ResetEverything; deactivating the whole pool and clearing the
		/// queue leaves no stale object as nextObject.
		/// </summary>
		public void ResetEverything()
		{
			jumpButton.SetActive(true);
			ResetScore();
			holesObjectPool.DisableAll();
			nextObject = null;
			nextObjectQueue.Clear();
		}

		void ResetScore()
		{
			currentScore = 0;
			UpdateScoreText();
		}

		void UpdateScoreText()
		{
			// Unity's object test is false for a missing or destroyed text box, so scoring still
			// works without one.
			if (scoreTextBox)
			{
				scoreTextBox.content = currentScore.ToString();
				scoreTextBox.UpdateTextDuringPlay();
			}
		}	


		void PlayVictory()
		{
			goatBehaviour.PlayVictory();
			AnalyticsEvents.GameWin(pageName);
		}

		/// <summary>
		/// The goat's trigger calls this for every object it touches; only touching the current
		/// nextObject advances the queue.
		/// </summary>
		public void CharacterPassedObject(GameObject obj)
		{
			if (obj == nextObject)
			{
				IncrementNextObject();
			}
		}

		public void IncrementNextObject()
		{
			if(nextObjectQueue.Count > 0)
			{
				nextObject = nextObjectQueue.Dequeue();
			}
			else
			{
				nextObject = null;
			}

			// Re-checks the jump button against the new target, so an object that leaves the queue
			// without being jumped or filled does not leave the button in its old state.
			EnableDisableJumpButton(); // put this here because if the character doesn't jump correctly
			//	the button would be stuck as false
		}

		/// <summary>
		/// The first spawn becomes nextObject at once; later ones queue behind it.
		/// </summary>
		void ObjectGetInLine(GameObject obj)
		{
			if(nextObject == null)
			{
				nextObject = obj;
			}
			else
			{
				nextObjectQueue.Enqueue(obj);
			}
			EnableDisableJumpButton(); // put this here because if the character doesn't jump correctly
			//	the button would be stuck as false
		}

		void SpawnHoles()
		{
			// Example: a timer at 0.01 with a frame time of 0.016 drops to -0.006, so one hole
			// spawns and a new interval is drawn.
			spawnHoleTimer -= Time.deltaTime;

			if (spawnHoleTimer <= 0)
			{
				SpawnHole();
				spawnHoleTimer = GetRandomTimeForHoles();
			}
		}


		void SpawnHole()
		{
			// When every pooled object is already active, nothing spawns this cycle, but
			// SpawnHoles still draws a new interval.
			GameObject obj = holesObjectPool.GetRandomDisabled();
			if(obj != null)
			{
				obj.SetActive(true);
				ObjectGetInLine(obj);
			}
		}

		/// <summary>
		/// Linear search by reference that returns null when the button is in no pair.
		/// </summary>
		public ButtonMatchPair GetMatchPairByButton(ShapeButton button)
		{
			foreach(var pair in matchPairs)
			{
				if (pair.button == button)
				{
					return pair;
				}
			}
			return null;
		}

		public void ShapeButtonPressed(ShapeButton button)
		{
			// Presses are ignored when nothing is pending or the pending object has already been
			// deactivated.
			if (nextObject && nextObject.activeSelf)
			{
				ButtonMatchPair pair = GetMatchPairByButton(button);
				// Only the button paired with the current hole counts; any other press does
				// nothing.
				if (pair.hole == nextObject)
				{
					currentButton = button.transform;
					FillCurrentHole();
				}
			}
		}

		float GetRandomTimeForHoles()
		{
			return UnityEngine.Random.Range(minTimeBetweenHoles, maxTimeBetweenHoles);
		}

		public void PlayBackgrounds()
		{
			foreach(var bg in backgroundAnims)
			{
				if (!bg.isPlaying)
				{
					bg.Play();
				}
			}
		}

		public void PauseBackgrounds()
		{
			foreach(var bg in backgroundAnims)
			{
				bg.Pause();
			}
		}


		/// <summary>
		/// nextObject must still be the filled hole here, because the shine effects read its
		/// MoveConstant before IncrementNextObject replaces it. Clearing inert also makes the
		/// goat's trigger stop treating this hole as an obstacle.
		/// </summary>
		void FillCurrentHole()
		{
			DisableAfterATime d = nextObject.GetComponent<DisableAfterATime>();
			d.time = delayToDisableHole;
			d.inert = false;


			PlayShineSequences();

			IncrementNextObject();
			IncrementScore();
		}

		void PlayShineSequences()
		{
			MoveButtonShine();
			MatchHoleShineMoveConstant();


			if (holeShineSequence)
			{
				holeShineSequence.Play();
			}

			if (buttonShineSequence)
			{
				buttonShineSequence.Play();
			}
		}

		void MoveButtonShine()
		{
			if (buttonShineTransform)
			{
				// currentButton was set by ShapeButtonPressed just before this path runs.
				buttonShineTransform.position = currentButton.position + buttonShineOffset;
			}
		}

		void MatchHoleShineMoveConstant()
		{
			if (holeShineMatchMoveConstant)
			{
				// The hole shine follows the same mover as the filled hole, so it drifts along
				// with it.
				holeShineMatchMoveConstant.moveConstantToMatch = nextObject.GetComponent<MoveConstant>();

				holeShineMatchMoveConstant.Play();
			}
		}

		/// <summary>
		/// A hill target shows the button; any other target, including null, hides it.
		/// </summary>
		void EnableDisableJumpButton()
		{
			if (hillObjects.Contains(nextObject))
			{
				if (jumpButton)
				{
					jumpButton.SetActive(true);
				}
			}
			else
			{
				if (jumpButton)
				{
					jumpButton.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Spacing and uniform scale for the objects Init creates; for example, the pair with i = 2
		/// places its button 4 units along x.
		/// </summary>
		const float amountPerInit = 2f;
		/// <summary>
		/// The code adds components only when MakeChildIfDoesntExist returns true, which it treats
		/// as a newly created child; existing children are reused. Running Init again clears and
		/// refills the pool objects, match pairs and hill list.
		/// </summary>
		public void Init()
		{
			bool result;

			Transform shapeButtonParent;
			result = transform.MakeChildIfDoesntExist("ShapeButtons", out shapeButtonParent);

			Transform holesParent;
			result = transform.MakeChildIfDoesntExist("Holes", out holesParent);


			Transform boundary;
			result = transform.MakeChildIfDoesntExist("Boundary", out boundary);
			if(result)
			{
				boundary.gameObject.AddComponent<Boundary>();
			}

			Transform goatTransform;
			BoxCollider2D b;
			result = transform.MakeChildIfDoesntExist("GoatBehaviour", out goatTransform);
			if (result)
			{
				b = goatTransform.gameObject.AddComponent<BoxCollider2D>();
				b.size = new Vector2(8, 15);
			}
			// This runs even for an existing child, so goatBehaviour is always reassigned.
			goatBehaviour = goatTransform.gameObject.EnsureComponentB<GoatBehaviour>(); // need to detect the goat


			JumpSimple jumpSimple = goatTransform.gameObject.EnsureComponentB<JumpSimple>();
			if (transformToUseForJumpingToInit)
			{
				jumpSimple.jumpTransform = transformToUseForJumpingToInit;
			}
				
			holesObjectPool = holesParent.gameObject.EnsureComponentB<GameObjectPool>();
			holesObjectPool.disableAllOnAwake = true;
			// Cleared first so that the holes and then the hills added below make up the whole
			// pool.
			holesObjectPool.objects.Clear();

			// This runs before InitHillObjects clears hillObjects, so the positions and speeds set
			// for holes use the hill count left over from the previous build.
			InitMatchPairs(shapeButtonParent, holesParent, boundary.GetComponent<Boundary>());
			InitHillObjects(holesParent, boundary.GetComponent<Boundary>());


			Transform jumbButtonParent;
			// A jump button is created only when a sprite is given and no JumpButton child exists
			// yet; otherwise the current jumpButton reference is kept.
			if (jumpButtonSpriteToInit && transform.MakeChildIfDoesntExist("JumpButton", out jumbButtonParent))
			{
				jumpButton = jumbButtonParent.gameObject;
				jumbButtonParent.position = new Vector3(0, 0, -3);
				jumpButton.AddComponent<JumpButton>();
				jumpButton.AddComponent<ButtonExpand>();
				jumpButton.AddComponent<SpriteRenderer>().sprite = jumpButtonSpriteToInit;
				jumpButton.AddComponent<BoxCollider2D>();
				jumbButtonParent.localScale = new Vector3(amountPerInit, amountPerInit, amountPerInit);
			}
		}

		void InitMatchPairs(Transform shapeButtonParent, Transform holesParent, Boundary boundary)
		{
			matchPairs.Clear();

			int i = 0;
			foreach(var sprits in spritePairsToInit)
			{
				#region init shape button
				// An empty name falls back to the button sprite's name and is written back into
				// the pair.
				if (sprits.name == string.Empty)
				{
					sprits.name = sprits.buttonSprite.name;
				}
				Transform t;
				bool isMade = shapeButtonParent.MakeChildIfDoesntExist(sprits.name + "Button", out t);
				GameObject newButton;
				if (isMade)
				{
					newButton = t.gameObject;
					newButton.AddComponent<SpriteRenderer>().sprite = sprits.buttonSprite;
					newButton.AddComponent<BoxCollider2D>();
					newButton.AddComponent<ButtonExpand>();
					// Example: with i = 1 and 2 hills, the offset is x 2, y 2/2+4 = 5, z -1/2-2 =
					// -2.5, using float division.
					t.position = transform.position + new Vector3(i * amountPerInit, hillObjects.Count / amountPerInit + 4, - i / amountPerInit - 2);
					t.localScale = new Vector3(amountPerInit, amountPerInit, amountPerInit);
				}
				// This also runs for reused buttons, so every button ends up with a ShapeButton.
				ShapeButton sButton = t.gameObject.EnsureComponentB<ShapeButton>();
				#endregion

				#region init holes
				isMade = holesParent.MakeChildIfDoesntExist(sprits.name + "Hole", out t);
				if (isMade)
				{
					GameObject newHole;
					newHole = t.gameObject;
					newHole.AddComponent<SpriteRenderer>().sprite = sprits.holeSprite;
					newHole.AddComponent<BoxCollider2D>();
					newHole.AddComponent<Rigidbody2D>().isKinematic = true;
					// The moveVector x is -(hill count + 5) / 2; for example, with 3 hills it is
					// -4.
					newHole.AddComponent<MoveConstant>().moveVector = new Vector3(- (hillObjects.Count + 5) / amountPerInit, 0, 0);
					newHole.AddComponent<WhenOutside>().useBoundary = boundary;
					newHole.AddComponent<DisableWhenOutside>();
					newHole.AddComponent<ResetPositionOnDisable>();
					// Starts inert, so until it is filled the goat's trigger treats this hole as
					// an obstacle.
					newHole.AddComponent<DisableAfterATime>();
					t.position = transform.position + new Vector3(i * amountPerInit, -i / amountPerInit, - amountPerInit);
					t.localScale = new Vector3(amountPerInit, amountPerInit, amountPerInit);
				}
				// Added whether the hole is new or reused, so the pool matches the sprite list.
				holesObjectPool.objects.Add(t.gameObject);
				#endregion

				// t now refers to the hole, which is paired with the button made above.
				matchPairs.Add(new ButtonMatchPair(sButton, t.gameObject));



				i++;
			}
		}

		void InitHillObjects(Transform holesParent, Boundary boundary)
		{
			hillObjects.Clear();

			int i = 0;
			foreach(var hillSprite in hillSpritesToInit)
			{
				#region init holes
				Transform t;
				bool isMade = holesParent.MakeChildIfDoesntExist(hillSprite.name + "Hill", out t);
				if (isMade)
				{
					GameObject newHole;
					newHole = t.gameObject;
					newHole.AddComponent<SpriteRenderer>().sprite = hillSprite;
					newHole.AddComponent<BoxCollider2D>();
					newHole.AddComponent<Rigidbody2D>().isKinematic = true;
					// hillObjects was just cleared and grows as this loop runs, so each hill's
					// speed depends on how many came before it: the first gets -2.5 and the second
					// -3.
					newHole.AddComponent<MoveConstant>().moveVector = new Vector3(- (hillObjects.Count + 5) / amountPerInit, 0, 0);
					newHole.AddComponent<WhenOutside>().useBoundary = boundary;
					newHole.AddComponent<DisableWhenOutside>();
					// Hills get no DisableAfterATime, so the goat's trigger finds none and does
					// not call HitObstacle for them.
					newHole.AddComponent<JumpObstacle>();
					newHole.AddComponent<ResetPositionOnDisable>();
					t.position = transform.position + new Vector3(i * amountPerInit, -4, - amountPerInit);
					t.localScale = new Vector3(amountPerInit, amountPerInit, amountPerInit);
				}
				holesObjectPool.objects.Add(t.gameObject);
				// Also recorded as a hill so that EnableDisableJumpButton shows the jump button
				// when this object is next.
				hillObjects.Add(t.gameObject);
				#endregion
				i++;
			}
		}
		#endregion
	}
}
