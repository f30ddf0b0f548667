/*
 * Exercises gameplay toolkit components on an engine host, using frames, simulated time, mouse
 * clicks, axes and buttons, and physics. Each test then asserts on transforms, component fields,
 * plain C# events, and the string events it records. Listen records chosen string events in
 * arrival order, through a SubscriptionPack held by a PackHolder component. Box makes a positioned
 * object with a 2D box collider, for clicks, triggers and collisions. Many setups add components
 * to an inactive object, assign their fields, and only then activate it, so each component's Awake
 * already sees its configuration.
 */
using System.Collections.Generic;
using GameBasics;
using UnityEngine;
using Xunit;

public class ToolkitTests : EngineTest
{
	/// <summary>
	/// Returns a list that grows as events arrive. Each handler appends the key it was registered
	/// under, so tests can compare both which events were raised and their order.
	/// </summary>
	static List<string> Listen(params string[] keys)
	{
		List<string> heard = new List<string>();
		GameObject go = new GameObject("listener");
		SubscriptionPack pack = new SubscriptionPack();
		foreach (string key in keys) { string k = key; pack.Add(k, args => heard.Add(k)); }
		// The pack lives on a scene object so its subscriptions stay alive as long as that object
		// does.
		go.AddComponent<PackHolder>().pack = pack;
		return heard;
	}

	/// <summary>Holds a test's subscriptions for the scene's lifetime; clears them when the scene unloads.</summary>
	class PackHolder : MonoBehaviour
	{
		public SubscriptionPack pack;
		/// <summary>
		/// OnDisable runs on any disable, not only unload, so switching the listener object off
		/// also drops its subscriptions.
		/// </summary>
		void OnDisable() { pack.Clear(); }
	}

	/// <summary>
	/// BoxCollider2D defaults to a 1×1 box here, since no sprite sets its size. Clicks, triggers
	/// and contacts in these tests rely on that unit size.
	/// </summary>
	static GameObject Box(string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D>();
		return go;
	}

	/// <summary>
	/// The first click hits the armed button and disarms its reactor. The second click on the same
	/// spot raises only the miss event, and reactedEvent stays at one.
	/// </summary>
	[Fact]
	public void ClickOnArmedButtonReactsAndOnDisarmedOneMisses()
	{
		MainCamera();
		GameObject reactorObject = new GameObject("reactor");
		ButtonReactor reactor = reactorObject.AddComponent<ButtonReactor>();
		// RaiseStringOnButtonReact sits on the reactor, while RaiseStringOnButtonMiss sits on the
		// button, so each event comes from a different object.
		reactorObject.AddComponent<RaiseStringOnButtonReact>();
		int reacted = 0;
		reactor.reactedEvent += () => reacted++;
		GameObject buttonObject = Box("button", new Vector3(1, 1, 0));
		GameBasics.Button button = buttonObject.AddComponent<GameBasics.Button>();
		buttonObject.AddComponent<RaiseStringOnButtonMiss>();
		button.reactor = reactor;
		List<string> heard = Listen("OnButtonReact", "OnButtonMissed");
		EngineHost.Step();

		EngineHost.ClickWorld(new Vector3(1, 1, 0));
		Assert.Equal(1, reacted);
		Assert.Equal(new[] { "OnButtonReact" }, heard);
		Assert.False(reactor.availableToPress);

		EngineHost.ClickWorld(new Vector3(1, 1, 0));
		Assert.Equal(1, reacted);
		Assert.Equal(new[] { "OnButtonReact", "OnButtonMissed" }, heard);
	}

	/// <summary>
	/// States are filled while the character is inactive, so the machine's Awake sees both states.
	/// Wave is tied to a six-frame sequence, and Rest has no sequence.
	/// </summary>
	[Fact]
	public void StateMachineEntersTheStateAGoToNamesAndEndsItWithItsSequence()
	{
		Sequence wave = Sequence.CreateNew("wave");
		wave.durationInFrames = 6;
		wave.gameObject.AddComponent<RaiseStringOnSequenceEnded>().str = "WaveDone";
		GameObject character = new GameObject("character");
		character.SetActive(false);
		CharacterBetaStateMachine machine = character.AddComponent<CharacterBetaStateMachine>();
		machine.Ensure("Wave").Fill(wave, true);
		machine.Ensure("Rest").Fill(null, false, true, 0.5f);
		character.SetActive(true);
		List<string> heard = Listen("OnWave", "WaveEnded", "WaveDone", "WaveClosed", "OnRest", "RestEnded");
		EngineHost.Step();

		// GoTo is handled synchronously, so OnWave is heard and the sequence is playing without
		// any step.
		StringEvents.instance.Raise("GoTo", "Wave");
		Assert.Equal(new[] { "OnWave" }, heard);
		Assert.True(wave.IsPlaying);
		// Six frames at six a second: the sequence ends once its seventh frame begins.
		EngineHost.RunFor(1.1f);
		Assert.Equal(new[] { "OnWave" }, heard);
		EngineHost.RunFor(0.2f);
		// WaveDone, which the sequence raises, is expected before WaveEnded, which the machine
		// raises.
		Assert.Equal(new[] { "OnWave", "WaveDone", "WaveEnded" }, heard);
		Assert.False(wave.IsPlaying);

		StringEvents.instance.Raise("GoTo", "Rest");
		EngineHost.RunFor(0.6f);
		// Leaving Wave for Rest is expected to raise WaveClosed before OnRest. RestEnded then
		// follows within 0.6 s, though Rest has no sequence.
		Assert.Equal(new[] { "OnWave", "WaveDone", "WaveEnded", "WaveClosed", "OnRest", "RestEnded" }, heard);
	}

	/// <summary>
	/// With scoreToWin at 3, the first two points raise InertScore, the third raises GameFinished,
	/// and the fourth raises neither. The label still counts on to "4".
	/// </summary>
	[Fact]
	public void ScoreKeeperFinishesOnceAtScoreToWinAndShowsTheScore()
	{
		GameObject label = new GameObject("score label");
		label.AddComponent<CatlikeCoding.TextBox.TextBox>();
		GameObject keeperObject = new GameObject("score");
		keeperObject.SetActive(false);
		ScoreKeeper keeper = keeperObject.AddComponent<ScoreKeeper>();
		keeper.scoreTextBox = label.AddComponent<TextBoxController>();
		keeper.scoreToWin = 3;
		keeperObject.SetActive(true);
		List<string> heard = Listen("GameFinished", "InertScore");
		EngineHost.Step();
		Assert.Equal("0", label.GetComponent<CatlikeCoding.TextBox.TextBox>().text);

		for (int i = 0; i < 4; i++)
			StringEvents.instance.Raise("IncrementScore");
		Assert.Equal(new[] { "InertScore", "InertScore", "GameFinished" }, heard);
		Assert.Equal("4", label.GetComponent<CatlikeCoding.TextBox.TextBox>().text);
	}

	/// <summary>
	/// The two levels start at scores 0 and 3, with spawn intervals of 2–3 s and then 1–1.5 s.
	/// Level 0 is applied at startup without LevelAchieved, since heard stays empty until the third
	/// point.
	/// </summary>
	[Fact]
	public void DifficultyLevelerRaisesLevelAchievedAtItsThresholdAndSpeedsTheSpawner()
	{
		GameObject game = new GameObject("game");
		game.SetActive(false);
		ScoreKeeper keeper = game.AddComponent<ScoreKeeper>();
		keeper.scoreTextBox = game.AddComponent<TextBoxController>();
		keeper.scoreToWin = 10;
		SpawnIntervalTimer spawner = game.AddComponent<SpawnIntervalTimer>();
		spawner.objectPool = game.AddComponent<GameObjectPool>();
		DifficultyLeveler leveler = game.AddComponent<DifficultyLeveler>();
		leveler.scoreKeeper = keeper;
		leveler.spawnTimer = spawner;
		leveler.difficultyLevels.Add(new DifficultyLevel(0, 2f, 3f, null));
		leveler.difficultyLevels.Add(new DifficultyLevel(3, 1f, 1.5f, null));
		game.SetActive(true);
		List<string> heard = Listen("LevelAchieved");
		EngineHost.Step();
		Assert.Equal(2f, spawner.minIntervalTime);

		StringEvents.instance.Raise("IncrementScore");
		StringEvents.instance.Raise("IncrementScore");
		// A few frames pass after the points, so the test does not need the leveler to react in
		// the same frame as the score.
		EngineHost.Frames(3);
		Assert.Empty(heard);
		StringEvents.instance.Raise("IncrementScore");
		EngineHost.Frames(3);
		Assert.Equal(new[] { "LevelAchieved" }, heard);
		Assert.Equal(1, leveler.currentLevel);
		Assert.Equal(1f, spawner.minIntervalTime);
		Assert.Equal(1.5f, spawner.maxIntervalTime);
	}

	[Fact]
	public void SpawnTimerTakesPooledObjectsAtIntervalsAndResetGameDisablesThem()
	{
		GameObject poolObject = new GameObject("pool");
		poolObject.SetActive(false);
		GameObjectPool pool = poolObject.AddComponent<GameObjectPool>();
		// With disableAllOnAwake set, activation is expected to switch every item off and zero its
		// local position. Item 2 is checked at zero even though it was placed at (2,5,0).
		pool.disableAllOnAwake = true;
		for (int i = 0; i < 3; i++)
		{
			GameObject item = new GameObject("item" + i);
			item.transform.SetParent(poolObject.transform);
			item.transform.localPosition = new Vector3(i, 5, 0);
			pool.objects.Add(item);
		}
		SpawnIntervalTimer timer = poolObject.AddComponent<SpawnIntervalTimer>();
		timer.objectPool = pool;
		// Min and max are equal, so spawns come every 0.5 s. They are expected at about 0.5, 1.0
		// and 1.5 s of run time, giving 0 at 0.45, 1 at 0.55, 2 at 1.05 and 3 at 2.05. The pool
		// holds only three items, so the count stops at 3.
		timer.minIntervalTime = timer.maxIntervalTime = 0.5f;
		timer.randomObject = false;
		poolObject.SetActive(true);
		System.Func<int> active = () => pool.objects.FindAll(o => o.activeSelf).Count;
		Assert.Equal(0, active());
		Assert.Equal(Vector3.zero, pool.objects[2].transform.localPosition);

		EngineHost.RunFor(0.45f);
		Assert.Equal(0, active());
		EngineHost.RunFor(0.1f);
		Assert.Equal(1, active());
		EngineHost.RunFor(0.5f);
		Assert.Equal(2, active());
		EngineHost.RunFor(1f);
		Assert.Equal(3, active());

		// ResetGame is expected to disable every pooled object at once, with no step.
		StringEvents.instance.Raise("ResetGame");
		Assert.Equal(0, active());
	}

	/// <summary>
	/// The rect spans −5..5 on both axes. The runner, the falling body and the parked object each
	/// leave it in a different way, and each kind of reaction is checked.
	/// </summary>
	[Fact]
	public void BodyLeavingItsBoundaryRunsItsWhenOutsideReactions()
	{
		Boundary boundary = new GameObject("play area").AddComponent<Boundary>();
		boundary.rect = new Rect(-5, -5, 10, 10);
		GameObject start = new GameObject("start");
		start.transform.position = new Vector3(-2, 0, 0);

		GameObject runner = new GameObject("runner");
		runner.transform.position = start.transform.position;
		Rigidbody2D body = runner.AddComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		body.velocity = new Vector2(4f, 0f);
		WhenOutside runnerOutside = runner.AddComponent<WhenOutside>();
		runnerOutside.useBoundary = boundary;
		int wentOut = 0;
		runnerOutside.wentOutsideEvent += () => wentOut++;
		runner.AddComponent<MoveToPositionWhenOutside>().transformToSampleForPosition = start.transform;

		GameObject faller = new GameObject("faller");
		faller.AddComponent<Rigidbody2D>();
		faller.AddComponent<WhenOutside>().useBoundary = boundary;
		faller.AddComponent<DisableWhenOutside>();
		// A body parked outside raises its reactions once, not again while it stays out.
		WhenOutside parked = new GameObject("parked").AddComponent<WhenOutside>();
		parked.transform.position = new Vector3(0, 8, 0);
		parked.useBoundary = boundary;
		int parkedOut = 0;
		parked.wentOutsideEvent += () => parkedOut++;

		EngineHost.RunFor(0.8f);
		Assert.Equal(0, wentOut);
		Assert.True(faller.activeSelf);

		// The runner crosses x = 5 after 1.75 s and is put back at its start; the faller drops below y = -5 after about 1 s.
		EngineHost.RunFor(1.2f);
		Assert.Equal(1, wentOut);
		// The runner is reset at about 1.75 s, so it has at most 0.25 s at 4 units a second after
		// the reset. That keeps it no more than 1 unit past its start at x = −2.
		Assert.InRange(runner.transform.position.x, -2f, 0f);
		Assert.False(faller.activeSelf);
		Assert.Equal(1, parkedOut);

		// Under a parent scaled 2 the area spans -10..10 on both axes: y = -8 is inside.
		GameObject zoom = new GameObject("zoom");
		zoom.transform.localScale = new Vector3(2, 2, 1);
		// SetParent with worldPositionStays false keeps the boundary's local values, so the
		// parent's scale of 2 scales the rect.
		boundary.transform.SetParent(zoom.transform, false);
		Assert.True(boundary.Contains(new Vector3(0, -8, 0)));
	}

	/// <summary>
	/// The piece must be within maxDistance 1 of the spot at (3,2) to snap. Dropped at the origin,
	/// it is about 3.6 away and fails. Dropped at (2.6,2.2), it is about 0.45 away and snaps.
	/// </summary>
	[Fact]
	public void DraggedOntoSpotSnapsAndDroppedElsewhereReturnsToStart()
	{
		MainCamera();
		GameObject spot = new GameObject("spot");
		spot.transform.position = new Vector3(3, 2, 0);
		GameObject piece = Box("piece", new Vector3(-3, -2, 0));
		piece.AddComponent<GameBasics.Selectable>();
		piece.AddComponent<DragWithMouse>();
		SnapToSpot snap = piece.AddComponent<SnapToSpot>();
		snap.spot = spot.transform;
		snap.maxDistance = 1f;
		piece.AddComponent<DisableDragWithMouseOnSnap>();
		List<Transform> snapped = new List<Transform>();
		int failed = 0;
		snap.snappedToSpotEvent += s => snapped.Add(s);
		snap.failedToSnapEvent += () => failed++;
		EngineHost.Step();

		// Dropped short of the spot: no snap, and the piece glides back to where it started.
		EngineHost.MouseDown(Screen(new Vector3(-3, -2, 0)));
		EngineHost.Step();
		EngineHost.SetMousePosition(Screen(new Vector3(0, 0, 0)));
		EngineHost.Frames(20);
		// After 20 frames the piece is expected to sit under the mouse, within 0.01, while the
		// button is still held.
		Assert.True(Vector3.Distance(piece.transform.position, Vector3.zero) < 0.01f);
		EngineHost.MouseUp();
		EngineHost.Step();
		Assert.Equal(1, failed);
		EngineHost.RunFor(3f);
		Assert.Equal(new Vector3(-3, -2, 0), piece.transform.position);

		// Dragged near the spot: it snaps onto it and stays.
		EngineHost.MouseDown(Screen(new Vector3(-3, -2, 0)));
		EngineHost.Step();
		EngineHost.SetMousePosition(Screen(new Vector3(2.6f, 2.2f, 0)));
		EngineHost.Frames(20);
		EngineHost.MouseUp();
		EngineHost.Step();
		Assert.Equal(new[] { spot.transform }, snapped);
		EngineHost.RunFor(2f);
		Assert.Equal(spot.transform.position, piece.transform.position);

		// A piece that stays where it is let go glides on: flung at 3.6 units a second, it slows by 20 a
		// second and comes to rest about 0.3 further on.
		GameObject flung = Box("flung", new Vector3(-3, 2, 0));
		// returnAfterDragging is off, so after release the piece keeps moving instead of gliding
		// back to where it started.
		flung.AddComponent<DragWithMouse>().returnAfterDragging = false;
		Drag(new Vector3(-3, 2, 0), new Vector3(-2, 2, 0));
		EngineHost.RunFor(1f);
		Assert.Equal(-1.73f, flung.transform.position.x, 2);
	}

	/// <summary>
	/// Four items on a bar of minimum length 8 sit two apart. A six-frame drag of 0.5 units a frame
	/// flings the strip. The test then watches 240 frames for the item order to rotate and for the
	/// velocity to settle.
	/// </summary>
	[Fact]
	public void FlungScrollStripWrapsItsItemsAroundItsEnds()
	{
		MainCamera();
		GameObject strip = new GameObject("strip");
		strip.SetActive(false);
		ScrollBar bar = strip.AddComponent<ScrollBar>();
		bar.minBarLength = 8f;
		for (int i = 0; i < 4; i++)
		{
			GameObject item = Box("item" + i, Vector3.zero);
			item.transform.SetParent(strip.transform);
			item.AddComponent<SpriteRenderer>();
			item.AddComponent<GameBasics.Selectable>();
			item.AddComponent<SnapToSpot>();
			bar.scrollItems.Add(item.AddComponent<ScrollItem>());
		}
		List<ScrollItem> original = new List<ScrollItem>(bar.scrollItems);
		strip.SetActive(true);
		EngineHost.Step();
		// Four items fill the 8-unit bar two apart, centred on the strip.
		Assert.Equal(new[] { -4f, -2f, 0f, 2f }, original.ConvertAll(it => it.transform.localPosition.x));

		// A quick sideways drag on an item flings the strip to the right.
		EngineHost.MouseDown(Screen(new Vector3(0, 0, 0)));
		EngineHost.Step();
		for (int i = 1; i <= 6; i++) { EngineHost.SetMousePosition(Screen(new Vector3(0.5f * i, 0, 0))); EngineHost.Step(); }
		EngineHost.MouseUp();
		bool wrapped = false;
		for (int f = 0; f < 240; f++)
		{
			EngineHost.Step();
			wrapped |= bar.scrollItems[0] != original[0];
			foreach (ScrollItem item in bar.scrollItems)
				Assert.InRange(item.offsetScrollBarPosition, -4f, 4f);
		}
		Assert.True(wrapped);
		Assert.Equal(0f, bar.targetVelocity);
		// Items leave one end and come back at the other, so the strip keeps its cyclic order and even spacing.
		int shift = original.IndexOf(bar.scrollItems[0]);
		for (int i = 0; i < 4; i++)
			Assert.Same(original[(shift + i) % 4], bar.scrollItems[i]);
		for (int i = 1; i < 4; i++)
			Assert.Equal(2f, bar.scrollItems[i].transform.localPosition.x - bar.scrollItems[i - 1].transform.localPosition.x, 3);

		// An item pulled down off the strip and dropped on nothing goes back into it.
		ScrollItem pulled = bar.scrollItems[1];
		Drag(pulled.transform.position, pulled.transform.position + new Vector3(0, -3, 0));
		EngineHost.RunFor(2f);
		Assert.Contains(pulled, bar.scrollItems);
		Assert.Equal(ScrollItem.AttachedMode.attached, pulled.GetAttachedMode());
	}

	/// <summary>
	/// The camera path has a hall node at x 0 and a cave node at x 12. The door's trigger at x 3
	/// moves the camera to the cave, plays the crack transition, and swaps which doorway is active.
	/// </summary>
	[Fact]
	public void WalkingIntoATransitionTakesTheCameraAlongItsPathAndCracksTheGlass()
	{
		new GameObject("clock").AddComponent<TimePulse>();
		GameObject cam = MainCamera().gameObject;
		GameObject hall = new GameObject("hall node");
		hall.transform.position = new Vector3(0, 0, -10);
		GameObject cave = new GameObject("cave node");
		cave.transform.position = new Vector3(12, 0, -10);
		cam.SetActive(false);
		CameraFilterPack_TV_BrokenGlass glass = cam.AddComponent<CameraFilterPack_TV_BrokenGlass>();
		cam.AddComponent<camEffect.CameraEffectControl>().glassEffect = glass;
		CameraEffectBrokenGlassElement crack = cam.AddComponent<CameraEffectBrokenGlassElement>();
		crack.Broken_Small = 40f;
		crack.Broken_Big = 100f;
		crack.timeToRemove = 1f;
		camera.CameraPath path = cam.AddComponent<camera.CameraPath>();
		path.path.Add(new camera.CameraNode { id = "hall", pos = hall.transform });
		path.path.Add(new camera.CameraNode { id = "cave", pos = cave.transform });
		path.transition = crack;
		cam.SetActive(true);
		// Switched off and on, the path still moves the camera.
		path.enabled = false;
		path.enabled = true;
		// The camera is placed on the hall node, so the move toward the cave starts there.
		cam.transform.position = new Vector3(0, 0, -10);

		// The doorway to the cave, and the way back that shows once it is used.
		GameObject toCave = Box("cave", new Vector3(3, 0, 0));
		toCave.GetComponent<BoxCollider2D>().isTrigger = true;
		camera.CameraTransition door = toCave.AddComponent<camera.CameraTransition>();
		GameObject toHall = Box("hall", new Vector3(1, 0, 0));
		toHall.GetComponent<BoxCollider2D>().isTrigger = true;
		door.path = path;
		door.returnObj = toHall.AddComponent<camera.CameraTransition>();
		door.returnObj.path = path;
		door.returnObj.returnObj = door;
		// The return doorway starts inactive. Its activeSelf after the crossing shows that the
		// door switches it on.
		toHall.SetActive(false);

		GameObject player = Box("player", new Vector3(-1, 0, 0));
		Rigidbody2D body = player.AddComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		// At 8 units a second from x −1, the player's unit box reaches the door's edge at x 2.5
		// after about 0.375 s, which is inside the first 0.5 s run.
		body.velocity = new Vector2(8f, 0f);
		EngineHost.RunFor(0.5f);
		Assert.Equal("cave", path.currentNode);
		Assert.False(toCave.activeSelf);
		Assert.True(toHall.activeSelf);
		Assert.Equal(40f, glass.Broken_Small);
		Assert.Equal(100f, glass.Broken_Big);
		// Half a second in, the camera is expected to be on its way, strictly between the two
		// nodes on x.
		Assert.InRange(cam.transform.position.x, 0.01f, 11.99f);

		EngineHost.RunFor(2f);
		Assert.Equal(new Vector3(12, 0, -10), cam.transform.position);
		// The crack went after its timeToRemove; played twice more, it shows once.
		Assert.Equal(0f, glass.Broken_Small);
		crack.Play();
		crack.Play();
		Assert.Equal(40f, glass.Broken_Small);
	}

	[Fact]
	public void EnemySeesThePlayerOnItsLineOfSightAndTriggerReportsTheRunner()
	{
		new GameObject("clock").AddComponent<TimePulse>();
		GameObject player = Box("player", new Vector3(3, 0, 0));
		player.tag = "Player";
		GameObject enemy = new GameObject("enemy");
		enemy.SetActive(false);
		AIBody body = enemy.AddComponent<AIBody>();
		// With senses polled every 0.25 s, 0.6 s of run time gives two sightings. The player at
		// (3,0) lies on the sight line from the eyes to (5,0).
		body.pollSenses = 0.25f;
		alnerel.WizMindFireball mind = enemy.AddComponent<alnerel.WizMindFireball>();
		GameObject eyes = new GameObject("eyes");
		eyes.transform.SetParent(enemy.transform);
		mind.castPoint = eyes.transform;
		GameObject fireball = new GameObject("fireball");
		fireball.AddComponent<Rigidbody2D>().gravityScale = 0f;
		mind.fireballPrefab = EngineHost.MakePrefab(fireball);
		SenseLineOfSight sight = eyes.AddComponent<SenseLineOfSight>();
		sight.startPos = eyes.transform;
		sight.endPos = new GameObject("sight end").transform;
		sight.endPos.position = new Vector3(5, 0, 0);
		enemy.SetActive(true);

		// Each sighting casts a fireball at the player.
		EngineHost.RunFor(0.6f);
		Rigidbody2D[] fireballs = Object.FindObjectsOfType<Rigidbody2D>();
		Assert.Equal(2, fireballs.Length);
		// Every fireball is expected to move toward +x, toward the player.
		Assert.All(fireballs, f => Assert.True(f.velocity.x > 0f));
		Assert.Same(body, mind.owner);

		// At (3,3) the player is off the line, so no new fireball appears in the next 0.5 s.
		player.transform.position = new Vector3(3, 3, 0);
		EngineHost.RunFor(0.5f);
		Assert.Equal(2, Object.FindObjectsOfType<Rigidbody2D>().Length);

		// A jump at 0.7 a second against a gravity of 1.1 peaks at about 0.22, at 60 and at 30 frames a second.
		JumpSimple jump = new GameObject("jumper").AddComponent<JumpSimple>();
		jump.jumpTransform = jump.transform;
		EngineHost.Step();
		float[] peaks = new float[2];
		for (int r = 0; r < 2; r++)
		{
			jump.Jump();
			// The step is 1/60 s on the first jump (r = 0) and 1/30 s on the second (r = 1). The
			// loop keeps the highest y until jumping turns false.
			while (jump.jumping) { EngineHost.Step(1f / (60 - 30 * r)); peaks[r] = Mathf.Max(peaks[r], jump.transform.position.y); }
		}
		Assert.All(peaks, p => Assert.InRange(p, 0.21f, 0.22f));

		// The runner's path crosses an obstacle's trigger.
		GameObject obstacle = Box("obstacle", new Vector3(0, -3, 0));
		obstacle.GetComponent<BoxCollider2D>().isTrigger = true;
		List<Collider2D> hits = new List<Collider2D>();
		obstacle.AddComponent<EventColliderTrigger>().collidedEvent += c => hits.Add(c);
		GameObject runner = Box("runner", new Vector3(-3, -3, 0));
		Rigidbody2D rb = runner.AddComponent<Rigidbody2D>();
		rb.gravityScale = 0f;
		// The runner starts at x −3 at 4 units a second. Its box first touches the obstacle's
		// trigger around x −1, after about 0.5 s, and the trigger is expected to report it exactly
		// once.
		rb.velocity = new Vector2(4f, 0f);
		EngineHost.RunFor(1f);
		Assert.Equal(new[] { runner.GetComponent<Collider2D>() }, hits);
	}

	/// <summary>
	/// With horizontal 0.9 and vertical 0.3, only x changes, by about 1 in 1 s. The stronger axis
	/// alone moves the walker, at about one unit a second.
	/// </summary>
	[Fact]
	public void FourWayControllerMovesWithTheJoystickAxes()
	{
		MainCamera();
		GameObject walker = new GameObject("walker");
		walker.AddComponent<CustomJoystick.FourWayController>();
		EngineHost.Step();

		EngineHost.SetAxis("Horizontal", 0.9f);
		EngineHost.SetAxis("Vertical", 0.3f);
		EngineHost.RunFor(1f);
		Assert.Equal(1f, walker.transform.position.x, 1);
		Assert.Equal(0f, walker.transform.position.z, 3);

		EngineHost.SetAxis("Horizontal", 0f);
		EngineHost.SetAxis("Vertical", -1f);
		EngineHost.RunFor(0.5f);
		Assert.Equal(1f, walker.transform.position.x, 1);
		Assert.Equal(-0.5f, walker.transform.position.z, 1);

		// With the camera turned a quarter to the right, up on the stick walks the way the camera looks.
		Camera.main.transform.rotation = Quaternion.Euler(0, 90, 0);
		EngineHost.SetAxis("Vertical", 1f);
		EngineHost.RunFor(0.5f);
		Assert.Equal(1.5f, walker.transform.position.x, 1);
		Assert.Equal(-0.5f, walker.transform.position.z, 1);
	}

	[Fact]
	public void PlatformerHeroJumpsOnAPressOfJumpAndNotAgainInMidAir()
	{
		// The ground is 20 wide with its top at y −0.5. The hero falls onto it during the first
		// second, and that resting y becomes the baseline.
		Box("ground", new Vector3(0, -1, 0)).GetComponent<BoxCollider2D>().size = new Vector2(20, 1);
		GameObject hero = Box("hero", Vector3.zero);
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<UnityStandardAssets.Copy._2D.PlatformerCharacter2D>();
		hero.AddComponent<UnityStandardAssets.Copy._2D.Platformer2DUserControl>();
		EngineHost.RunFor(1f);
		float ground = hero.transform.position.y;

		float peak = Jump(hero, false);
		Assert.True(peak > ground + 1f);
		// Pressed again in mid-air, the hero does not jump again.
		Assert.Equal(peak, Jump(hero, true), 1);
	}

	/// <summary>Presses Jump for a frame (and again a quarter second later, if asked) and returns the highest point of the next two seconds.</summary>
	static float Jump(GameObject hero, bool pressAgain)
	{
		float peak = hero.transform.position.y;
		for (int f = 0; f < 120; f++)
		{
			// The button is set every frame, so it is down only on the chosen frames and released
			// on all others.
			EngineHost.SetButton("Jump", f == 0 || pressAgain && f == 15);
			EngineHost.Step();
			peak = Mathf.Max(peak, hero.transform.position.y);
		}
		return peak;
	}

	/// <summary>
	/// Three parts swap from the off sprite to the on sprite. After 1.5 s only the first part is
	/// expected to show on, and the second still off.
	/// </summary>
	[Fact]
	public void ProgressiveRevealShowsItsPartsOneASecondFromEachPageStart()
	{
		prize.ProgressiveEnable reveal = new GameObject("reveal").AddComponent<prize.ProgressiveEnable>();
		Sprite on = Art("on"), off = Art("off");
		for (int i = 0; i < 3; i++)
			reveal.data.Add(new prize.SpritesAndData { active = on, inactive = off, obj = Box("part" + i, new Vector3(i, 0, 0)).AddComponent<SpriteRenderer>() });
		EngineHost.Step();

		PageEvents.instance.pageStart.OnNext(UniRx.Unit.Default);
		EngineHost.RunFor(1.5f);
		Assert.Same(on, reveal.data[0].obj.sprite);
		Assert.Same(off, reveal.data[1].obj.sprite);

		// A second page start counts again from the first part, on one counter.
		PageEvents.instance.pageStart.OnNext(UniRx.Unit.Default);
		EngineHost.RunFor(1.2f);
		Assert.Same(on, reveal.data[0].obj.sprite);
		Assert.Same(off, reveal.data[1].obj.sprite);
	}

	[Fact]
	public void WanderingBatTurnsWhenStuckAndWandersShuffledDirectionsInRandomMode()
	{
		new GameObject("clock").AddComponent<TimePulse>();
		// The crate sits 1.5 above the bat. The bat is expected to settle heading east within 3 s,
		// pushed by motionForce 500.
		Box("crate", new Vector3(0, 1.5f, 0));
		GameObject bat = Box("bat", Vector3.zero);
		bat.AddComponent<Rigidbody2D>().gravityScale = 0f;
		LocamotionWander wander = bat.AddComponent<LocamotionWander>();
		wander.motionRoot = bat.transform;
		wander.motionForce = 500f;
		EngineHost.RunFor(3f);
		Assert.Equal(VectorDirections.east, wander.moveDirect);
		// Switched off and on, it heads south; a hidden wall there turns it once, to the west.
		bat.tag = "Enemy";
		bat.SetActive(false);
		bat.SetActive(true);
		Assert.Equal(VectorDirections.south, wander.moveDirect);
		// The trigger wall is 20 wide and 2 below the bat, across its southward path. Hitting it
		// is expected to turn the bat west within 1.5 s.
		GameObject wall = Box("wall", bat.transform.position + new Vector3(0, -2, 0));
		wall.GetComponent<BoxCollider2D>().size = new Vector2(20, 0.5f);
		wall.GetComponent<BoxCollider2D>().isTrigger = true;
		wall.AddComponent<StaticWall>();
		RunUntil(() => wander.moveDirect != VectorDirections.south, 1.5f);
		Assert.Equal(VectorDirections.west, wander.moveDirect);

		// A fixed seed makes the random headings repeatable. The eight rovers are spaced 10 apart
		// at y −20, away from everything else. Each must get a nonzero heading, and more than one
		// distinct heading must appear.
		Random.InitState(7);
		HashSet<Vector2> headings = new HashSet<Vector2>();
		for (int i = 0; i < 8; i++)
		{
			GameObject rover = Box("rover", new Vector3(10 * i, -20, 0));
			rover.SetActive(false);
			rover.AddComponent<Rigidbody2D>().gravityScale = 0f;
			LocamotionWander roving = rover.AddComponent<LocamotionWander>();
			roving.motionRoot = rover.transform;
			roving.wander = LocamotionWander.WanderType.random;
			rover.SetActive(true);
			headings.Add(roving.moveDirect);
		}
		Assert.DoesNotContain(Vector2.zero, headings);
		Assert.True(headings.Count > 1);
	}
}
