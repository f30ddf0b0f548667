using System;
using System.Collections.Generic;
using System.Linq;
using CleanRouteGame;
using alnerel;
using GameBasics;
using RunAndJump = RunAndJumpGame;
using TMPro;
using UniRx;
using UnityEngine;
using Xunit;

public class RunnerAndMazeGamesTests : EngineTest
{


	static List<string> Wins(Component owner)
	{
		var wins = new List<string>();
		AnalyticsEvents.instance.gameWin.Subscribe(d => wins.Add((string)d["page name"])).AddTo(owner.gameObject);
		return wins;
	}

	// ---- Clean route ----

	/// <summary>Three shapes built by the manager's init; the designer puts the goat at x = -5 with a trigger
	/// collider, the holes coming in from x = 12, the bad guy behind the goat, and the reset button, whose
	/// Sequence raises the GenericGameEvent on click.</summary>
	static CleanRouteGameManager CleanRoute(float badGuyGap)
	{
		MainCamera();
		var m = new GameObject("CleanRoute").AddComponent<CleanRouteGameManager>();
		foreach (string shape in new[] { "circle", "square", "star" })
			m.spritePairsToInit.Add(new SpritePairToInit { name = shape, buttonSprite = Art(shape), holeSprite = Art(shape + "Hole") });
		m.jumpButtonSpriteToInit = Art("jump");
		m.transformToUseForJumpingToInit = new GameObject("GoatSprite").transform;
		foreach (var f in typeof(CleanRouteGameManager).GetFields().Where(f => f.FieldType == typeof(Sequence)))
			f.SetValue(m, Seq(f.Name, 6));
		m.ResetButton = new GameObject("ResetButton");
		m.ResetButton.transform.position = new Vector3(0, -3.5f, 0);
		m.ResetButton.AddComponent<BoxCollider2D>();
		Sequence spin = m.ResetButton.AddComponent<Sequence>();
		spin.durationInFrames = 3;
		spin.playOnClick = true;
		spin.AddElement(m.ResetButton.AddComponent<RaiseGenericGameEventElement>(), 0);
		GameObject label = new GameObject("score");
		label.AddComponent<CatlikeCoding.TextBox.TextBox>();
		m.scoreTextBox = label.AddComponent<TextBoxController>();
		m.scoreNeededToWin = 3;
		m.minTimeBetweenHoles = m.maxTimeBetweenHoles = 1.5f;
		m.extraTimeForVictory = 1;
		m.fallTime = 0.1f;
		m.getUpTime = 0.5f;
		Build(() => m.init = true, () =>
		{
			m.goatBehaviour.transform.position = new Vector3(-5, 0, 0);
			m.goatBehaviour.GetComponent<BoxCollider2D>().isTrigger = true;
			m.holesObjectPool.transform.position = new Vector3(12, 0, 0);
			m.badGuy = new GameObject("BadGuy").AddComponent<BadGuyBehaviour>();
			m.badGuy.transform.position = new Vector3(-5 - m.badGuy.catchDistance - badGuyGap, 0, 0);
			m.badGuy.speed = 4;
		});
		EngineHost.Step();
		return m;
	}

	/// <summary>Waits for a hole to come out and taps its shape's button.</summary>
	static void FillNextHole(CleanRouteGameManager m)
	{
		Func<ButtonMatchPair> coming = () => m.matchPairs.FirstOrDefault(p => p.hole.activeSelf && p.hole.GetComponent<DisableAfterATime>().inert);
		RunUntil(() => coming() != null, 3);
		EngineHost.ClickWorld(coming().button.transform.position);
	}

	[Fact]
	public void CleanRouteFillingEachHoleWithItsShapeScoresToTheWin()
	{
		CleanRouteGameManager m = CleanRoute(10);
		List<string> wins = Wins(m);
		Assert.IsType<RunningState>(m.goatBehaviour.state.State);
		Assert.False(m.ResetButton.activeSelf);
		for (int score = 1; score <= 3; score++)
		{
			FillNextHole(m);
			Assert.Equal(score.ToString(), m.scoreTextBox.content);
		}
		Assert.Equal(new[] { "CleanRouteGame" }, wins);
		Assert.True(m.BaddGuyOnVictorySequence.IsPlaying);
		RunUntil(() => m.goatBehaviour.state.State is VictoryState, 2);
		Assert.True(m.GoatVictorySequence.IsPlaying);
		Assert.True(m.ResetButton.activeSelf);
	}

	[Fact]
	public void CleanRouteAfterALossTheResetLeavesNoStaleHoleInLine()
	{
		CleanRouteGameManager m = CleanRoute(1);
		// Three holes come out unfilled; the first trips the goat, and the bad guy catches it getting up.
		RunUntil(() => m.goatBehaviour.state.State is HitState, 8);
		Assert.Equal(3, m.matchPairs.Count(p => p.hole.activeSelf));
		RunUntil(() => m.goatBehaviour.state.State is LossState, 1);
		Assert.True(m.BadGuyOnLossSequence.IsPlaying);
		Assert.True(m.ResetButton.activeSelf);

		EngineHost.ClickWorld(m.ResetButton.transform.position);
		Assert.IsType<RunningState>(m.goatBehaviour.state.State);
		Assert.Equal("0", m.scoreTextBox.content);
		Assert.All(m.matchPairs, p => Assert.False(p.hole.activeSelf));
		FillNextHole(m);
		FillNextHole(m);
		Assert.Equal("2", m.scoreTextBox.content);
	}

	// ---- Run and jump ----

	/// <summary>The maker builds the runner (a collider at the origin that takes the taps) and three
	/// trigger items; the designer parks the items, ends the road at x = -8, spawns them every 2 seconds at x = 10 and gives the
	/// jump tween its time. The jump's first stage (intro and freeze) lasts half a second.</summary>
	static RunAndJump.RunAndJumpGameManager RunAndJumpScene()
	{
		MainCamera();
		var maker = new GameObject("RunAndJump").AddComponent<RunAndJump.RunAndJumpGameMaker>();
		maker.introSequence = Seq("intro", 3);
		maker.runningSequence = Seq("running", 6);
		maker.jumpingIntroSequence = Seq("jumpIntro", 3);
		maker.jumpingOutroSequence = Seq("jumpOutro", 2);
		maker.fallingSequence = Seq("falling", 3);
		maker.victorySequence = Seq("victory", 3);
		maker.transformToMakeJump = new GameObject("RunnerSprite").transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject item = new GameObject("item" + i);
			item.AddComponent<BoxCollider2D>().isTrigger = true;
			item.AddComponent<Rigidbody2D>().isKinematic = true;
			maker.disabledObjectsToSpawn.Add(item);
		}
		RunAndJump.RunAndJumpGameManager manager = null;
		Build(() => maker.init = true, () =>
		{
			manager = maker.GetComponent<RunAndJump.RunAndJumpGameManager>();
			manager.gameName = "RunAndJump";
			manager.scoreToWin = 2;
			manager.items.minSpawnTime = manager.items.maxSpawnTime = 2;
			manager.items.itemSpawnPoint.position = new Vector3(10, 0, 0);
			manager.jumpBehaviour.timeToTake = 0.3f;
			foreach (AvailableToSpawn item in manager.items.objectsToSpawn)
			{
				item.transform.position = new Vector3(-50, 0, 0);
				item.GetComponent<MoveConstant>().moveVector = Vector3.zero;
				item.GetComponent<WhenOutside>().minX = -8;
			}
		});
		EngineHost.Step();
		return manager;
	}

	/// <summary>Waits for the next item to come within a given distance of the runner, not yet touching it.</summary>
	static void WaitForItem(RunAndJump.RunAndJumpGameManager manager, float distance)
	{
		RunUntil(() => manager.items.objectsToSpawn.Any(i => !i.available && i.transform.position.x > 1.5f && i.transform.position.x < distance), 5);
	}

	[Fact]
	public void RunAndJumpItemsClearedByJumpsScoreToTheWinAndAHitFellsTheRunner()
	{
		RunAndJump.RunAndJumpGameManager manager = RunAndJumpScene();
		List<string> wins = Wins(manager);
		RunAndJump.JumpBehaviour runner = manager.jumpBehaviour;
		Assert.IsType<RunAndJump.RunningState>(runner.state.State);

		WaitForItem(manager, 3);
		EngineHost.ClickWorld(runner.transform.position);
		Assert.IsType<RunAndJump.JumpingState>(runner.state.State);
		RunUntil(() => manager.Score == 1, 0.4f);
		RunUntil(() => runner.state.State is RunAndJump.RunningState, 1);

		// The next item is met on the ground: the runner falls and the score goes back to 0.
		WaitForItem(manager, 3);
		RunUntil(() => runner.state.State is RunAndJump.FallingState, 0.5f);
		Assert.Equal(0, manager.Score);
		Assert.True(manager.fallingSequence.IsPlaying);
		RunUntil(() => runner.state.State is RunAndJump.RunningState, 1);

		for (int score = 1; score <= 2; score++)
		{
			WaitForItem(manager, 3);
			EngineHost.ClickWorld(runner.transform.position);
			RunUntil(() => manager.Score == score, 0.4f);
		}
		Assert.Empty(wins);
		RunUntil(() => runner.state.State is RunAndJump.FinishedState, 1);
		Assert.Equal(new[] { "RunAndJump" }, wins);
		Assert.True(manager.victorySequence.IsPlaying);
		Assert.False(runner.GetComponent<BoxCollider2D>().enabled);
	}

	// ---- Robin running ----

	/// <summary>An After Effects element playing frames 0 to the given one of its own animation (25 fps).</summary>
	static AfterEffectElement AE(string name, int frames)
	{
		var anim = new GameObject(name + "Anim").AddComponent<AfterEffectAnimation>();
		anim.PlayOnStart = false;
		anim.totalFrames = frames + 3;
		return AfterEffectElement.CreateNew(name, anim, 0, frames);
	}

	/// <summary>A road item prefab: a solid body for a rock, a trigger for food.</summary>
	static Transform RoadItem(string what, bool solid)
	{
		GameObject go = new GameObject(what);
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.isKinematic = !solid;
		go.AddComponent<BoxCollider2D>().isTrigger = !solid;
		go.AddComponent<MsgOnCollide>().what = what;
		return EngineHost.MakePrefab(go).transform;
	}

	static Transform At(string name, float x, float y)
	{
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(x, y, 0);
		return t;
	}

	/// <summary>Robin at the origin; SpawnBG sends a rock or an apple down the road from x = 8 at 5 units a
	/// second every 5 seconds; the page holds the registered elements. Two apples win.</summary>
	static RunningRobin Robin()
	{
		MainCamera();
		foreach (string name in new[] { "Fall", "Eat", "StandToRun", "BG", "RunningFx", "JumpFx", "FallFx", "Powerup", "WinFx" })
			AE(name, 6).gameObject.AddComponent<RegisterElement>();
		SpawnBG spawner = new GameObject("SpawnBG").AddComponent<SpawnBG>();
		spawner.onRoadStationary = new List<Transform> { RoadItem("rock", true), RoadItem("apple", false) };
		spawner.flying = new List<Transform> { RoadItem("bird", false) };
		spawner.onRoadPoint = At("onRoad", 8, 0);
		spawner.flyingPoint = At("flying", 8, 4);
		spawner.despawnBack = At("despawnBack", -8, 0);
		spawner.despawnFront = At("despawnFront", 20, 0);
		spawner.stationaryVel = -5;
		spawner.flyingVel = -2;
		GameObject go = new GameObject("Robin");
		go.AddComponent<BoxCollider2D>();
		RunningRobin robin = go.AddComponent<RunningRobin>();
		robin.jumpAnimation = AE("jump", 8);
		robin.runAnimation = AE("run", 6);
		robin.jumpHoldFrame = 4;
		robin.jumpEndFrame = 8;
		robin.gravityConstant = -30;
		robin.jumpStrength = 15;
		robin.passedDisp = new GameObject("passed").AddComponent<SpawnInLine>();
		robin.passedDisp.spriteToRender = Art("plate");
		robin.passedDisp.numToGen = 2;
		robin.tryAgainBtn = new GameObject("tryAgain");
		robin.spawner = spawner;
		EngineHost.ThrowExceptions = true;
		EngineHost.Step();
		return robin;
	}

	[Fact]
	public void RobinRunningApplesScoreToTheWinWhileRocksAreJumpedOrFellHim()
	{
		RunningRobin robin = Robin();
		Transform road = robin.spawner.onRoadPoint;
		Func<Transform> coming = () => road.Cast<Transform>().FirstOrDefault(t => t.gameObject.activeSelf && t.position.x > 1.5f && t.position.x < 2.5f);
		Events.instance.Raise(new PageStartEvent());
		Assert.True(RegisterElement.Get("BG").isPlaying);
		Assert.False(robin.tryAgainBtn.activeSelf);

		bool fell = false;
		int apples = 0;
		while (apples < 2)
		{
			RunUntil(() => coming() != null, 12);
			Transform item = coming();
			if (item.name.StartsWith("rock") && !fell)
			{
				// Untapped, the rock fells Robin: the fall, then getting up, with the road cleared meanwhile.
				RunUntil(() => RegisterElement.Get("Fall").isPlaying, 1);
				Assert.False(item.gameObject.activeSelf);
				Assert.False(RegisterElement.Get("BG").isPlaying);
				RunUntil(() => RegisterElement.Get("StandToRun").isPlaying, 1);
				RunUntil(() => RegisterElement.Get("BG").isPlaying, 1);
				fell = true;
				continue;
			}
			if (item.name.StartsWith("rock")) EngineHost.Click(Screen(Vector3.zero));
			else apples++;
			RunUntil(() => item.position.x < -1.5f, 2);
			Assert.False(RegisterElement.Get("Fall").isPlaying);
			Assert.Equal(apples, robin.passedDisp.dispValue);
		}
		Assert.True(fell);
		RunUntil(() => robin.tryAgainBtn.activeSelf, 1.5f);
		Assert.True(RegisterElement.Get("Powerup").isPlaying);
		Assert.False(RegisterElement.Get("BG").isPlaying);
	}

	// ---- Flappy ----

	/// <summary>A scene loaded in play mode: the objects are made as the saved scene holds them, then woken.</summary>
	static void Scene(Action build)
	{
		EngineHost.ThrowExceptions = true;
		EngineHost.EditMode = true;
		build();
		EngineHost.EditMode = false;
		EngineHost.Step();
	}

	/// <summary>A hidden pool template: a wide trigger that tweens across to x = -10 in 8 seconds.</summary>
	static pool.spawnType Obstacle(string name, float y, float height, pool.SpawnPool spawnPool)
	{
		GameObject go = new GameObject(name);
		go.transform.localScale = new Vector3(3, height, 1);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		MoveObjectToTarget move = go.AddComponent<MoveObjectToTarget>();
		move.timeToTake = 8;
		move.pool = spawnPool;
		move.target = At(name + "Target", -10, y);
		go.SetActive(false);
		return new pool.spawnType { Name = name, sType = go.transform };
	}

	/// <summary>The character at the origin over the ground (top at y = -4.5); birds fly in at y = 3.5
	/// (bottom 2.5) and cacti come along the ground (top -1.5), from x = 10.</summary>
	static FlappyController Flappy()
	{
		FlappyController c = null;
		Scene(() =>
		{
			MainCamera();
			new GameObject("clock").AddComponent<GameBasics.TimePulse>();
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0, -5, 0);
			ground.transform.localScale = new Vector3(40, 1, 1);
			ground.AddComponent<BoxCollider2D>();
			var spawnPool = new GameObject("Pool").AddComponent<pool.SpawnPool>();
			spawnPool.types = new List<pool.spawnType> { Obstacle("bird", 3.5f, 2, spawnPool), Obstacle("cactus", -3, 3, spawnPool) };
			c = new GameObject("Flappy").AddComponent<FlappyController>();
			c.pool = spawnPool;
			c.air = new List<string> { "bird" };
			c.ground = new List<string> { "cactus" };
			c.airSpawn = At("airSpawn", 10, 3.5f);
			c.groundSpawn = At("groundSpawn", 10, -3);
			c.spawnDelay = 1.5f;
			c.restTime = 0.5f;
			c.riseTime = 1;
			foreach (var f in typeof(FlappyController).GetFields().Where(f => f.FieldType == typeof(Sequence)))
				f.SetValue(c, Seq(f.Name, 6));
			c.scoreText = new GameObject("score").AddComponent<TextMeshPro>();
			GameObject body = new GameObject("Character");
			body.AddComponent<Rigidbody2D>();
			body.AddComponent<BoxCollider2D>();
			c.character = body.AddComponent<FlappyCaracter>();
			c.character.control = c;
			c.character.forceUp = 250;
			foreach (var f in typeof(FlappyCaracter).GetFields().Where(f => f.FieldType == typeof(Sequence)))
				f.SetValue(c.character, Seq(f.Name, 6));
		});
		return c;
	}

	static void Tap() { EngineHost.Click(new Vector3(5, 5, 0)); }

	/// <summary>Plays for a while, tapping whenever the character sinks below y = 0, until done.</summary>
	static void Hover(FlappyController c, Func<bool> done, float maxSeconds)
	{
		Rigidbody2D body = c.character.GetComponent<Rigidbody2D>();
		float end = Time.time + maxSeconds;
		while (!done() && Time.time < end)
		{
			if (body.position.y < 0 && body.velocity.y <= 0) Tap();
			else EngineHost.Step();
			Assert.IsType<FlappyController.Round>(c.state.State);
		}
		Assert.True(done());
	}

	[Fact]
	public void FlappyTapsKeepItFlyingPastThePoolsObstaclesAndAHitDiesThenResets()
	{
		FlappyController c = Flappy();
		Assert.IsType<FlappyController.GamePreStart>(c.state.State);
		Assert.True(c.preRoundStart.IsPlaying);
		Tap();
		Assert.IsType<FlappyController.Round>(c.state.State);

		// Birds and cacti fly past until the first is back in the pool; the distance counts up meanwhile.
		pool.spawnType bird = c.pool.types[0], cactus = c.pool.types[1];
		Hover(c, () => bird.inactive.Count + cactus.inactive.Count > 0, 12);
		Assert.True(int.Parse(c.scoreText.text.Replace("  M", "")) >= 18);

		// The player stops tapping as a cactus comes under the character: it falls into it and dies.
		Hover(c, () => cactus.active.Any(t => t.gameObject.activeSelf && t.position.x > 1 && t.position.x < 2), 4);
		Transform hit = cactus.active.First(t => t.gameObject.activeSelf && t.position.x > 1 && t.position.x < 2);
		RunUntil(() => c.state.State is FlappyController.Die, 1.5f);
		Assert.False(c.character.inContronl);
		Vector3 stopped = hit.position;
		RunUntil(() => c.state.State is FlappyController.RoundReset, 1.5f);
		Assert.True(c.die.IsPlaying);
		Assert.Equal(stopped, hit.position);

		// It climbs back to the start, and a tap starts a new round from 0 with the obstacles cleared.
		RunUntil(() => c.character.transform.position == Vector3.zero, 2);
		EngineHost.RunFor(0.2f);
		Tap();
		Assert.IsType<FlappyController.Round>(c.state.State);
		Assert.False(hit.gameObject.activeSelf);
		Assert.True(c.roundStart.IsPlaying);
		EngineHost.RunFor(0.6f);
		Assert.Equal("0  M", c.scoreText.text);

		// Left alone, it falls to the ground: that ends the round too, and a tap no longer flies it.
		RunUntil(() => c.state.State is FlappyController.RoundReset, 2);
		Assert.False(c.character.inContronl);
	}

	// ---- Maze and lamp ----

	static T Solid<T>(string name, float x, float y, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.transform.SetParent(parent, true);
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	/// <summary>The player walks by clicks from (-4, 0) and faces its way through FourPointShift's four
	/// children. A ghost stands above it, a rock up ahead, the key below, and the door's two leaves close
	/// the way to the lamp at (4, 0).</summary>
	class MazeScene { public LaberinthManager maze; public WalkToMouseOnly player; public FourPointShift shift; public Obstacle ghost, rock; public Item key; public OpenDoor door; public GetLamp lamp; }

	static MazeScene Maze()
	{
		var s = new MazeScene();
		Scene(() =>
		{
			MainCamera();
			new GameObject("clock").AddComponent<TimePulse>();
			s.maze = new GameObject("Maze").AddComponent<LaberinthManager>();
			GameObject player = new GameObject("Aladin");
			player.tag = "Player";
			player.transform.position = new Vector3(-4, 0, 0);
			player.AddComponent<Rigidbody2D>().gravityScale = 0;
			player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
			s.player = s.maze.player = player.AddComponent<WalkToMouseOnly>();
			s.player.walkSpeed = 4;
			s.shift = player.AddComponent<FourPointShift>();
			s.shift.mover = s.player;
			s.shift.upE = AE("up", 6); s.shift.downE = AE("down", 6); s.shift.leftE = AE("left", 6); s.shift.rightE = AE("right", 6);
			foreach (Element e in new[] { s.shift.upE, s.shift.downE, s.shift.leftE, s.shift.rightE }) e.transform.SetParent(player.transform, false);

			s.ghost = Solid<Obstacle>("ghost", -4, 3, s.maze.transform);
			s.ghost.tag = "Enemy";
			s.ghost.type = ObstacleType.StartOver;
			s.ghost.animSeq = Seq("ghostAnim", 6);
			s.ghost.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
			s.ghost.gameObject.AddComponent<Ghost>();
			s.rock = Solid<Obstacle>("rock", -1, 2, s.maze.transform);
			s.rock.type = ObstacleType.Rock;
			s.rock.animSeq = Seq("rockAnim", 6);

			PickupInventory inventory = new GameObject("Inventory").AddComponent<PickupInventory>();
			s.key = Solid<Item>("key", -1, -2);
			s.key.GetComponent<BoxCollider2D>().isTrigger = true;
			s.key.gameObject.AddComponent<MeshRenderer>();
			s.key.inventory = inventory;
			s.key.type = Item.ItemType.key;
			s.key.particles = new GameObject("sparkle").AddComponent<ParticleSystem>();
			s.key.particles.gameObject.SetActive(false);
			s.door = new GameObject("Door").AddComponent<OpenDoor>();
			s.door.inventory = inventory;
			s.door.oneS = Solid<Transform>("leafOne", 2, 0.5f).gameObject;
			s.door.twoS = Solid<Transform>("leafTwo", 2, -0.5f).gameObject;
			s.door.oneT = At("leafOneOpen", 2, 2.5f).gameObject;
			s.door.twoT = At("leafTwoOpen", 2, -2.5f).gameObject;

			s.lamp = Solid<GetLamp>("lamp", 4, 0);
			s.lamp.GetComponent<BoxCollider2D>().isTrigger = true;
			s.lamp.victAni = new GameObject("victory");
			s.lamp.victAni.SetActive(false);
			s.lamp.victSeq = Seq("victorySeq", 6);
			s.lamp.aladin = player;
			s.lamp.ghosts = new List<GameObject> { s.ghost.gameObject };
		});
		return s;
	}

	/// <summary>Clicks a point and lets the player walk until it stands still.</summary>
	static void WalkTo(MazeScene s, Vector3 point)
	{
		EngineHost.ClickWorld(point);
		Vector3 last;
		do { last = s.player.transform.position; EngineHost.RunFor(0.1f); } while (s.player.transform.position != last);
	}

	[Fact]
	public void MazeTheKeyOpensTheDoorToTheLampWhileTheGhostAndTheRockSendThePlayerBack()
	{
		MazeScene s = Maze();
		Transform player = s.player.transform;

		// Up into the ghost: back to the start.
		EngineHost.ClickWorld(new Vector3(-4, 4, 0));
		EngineHost.Frames(3);
		Assert.True(s.shift.upE.gameObject.activeSelf);
		RunUntil(() => s.ghost.animSeq.IsPlaying, 2);
		Assert.Equal(new Vector3(-4, 0, 0), player.position);
		// The page hidden and shown again: the player still walks on a click.
		player.gameObject.SetActive(false);
		player.gameObject.SetActive(true);

		// Towards the lamp: the closed door stops the walk.
		WalkTo(s, s.lamp.transform.position);
		Assert.True(s.shift.rightE.gameObject.activeSelf && !s.shift.upE.gameObject.activeSelf);
		Assert.InRange(player.position.x, 0.5f, 1.2f);
		Assert.False(s.lamp.victAni.activeSelf);

		// Into the rock: it backs the player up the way it came.
		EngineHost.ClickWorld(s.rock.transform.position);
		RunUntil(() => s.rock.animSeq.IsPlaying, 2);
		Assert.True(Vector3.Distance(player.position, s.rock.transform.position) > 1.5f);

		// The key is picked up on the way past and opens the door; then the way to the lamp is free.
		WalkTo(s, s.key.transform.position);
		Assert.True(s.key.particles.gameObject.activeSelf);
		Assert.False(s.key.GetComponent<BoxCollider2D>().enabled);
		Assert.True(s.door.inState);
		EngineHost.RunFor(2);
		WalkTo(s, s.lamp.transform.position);
		Assert.True(s.lamp.victAni.activeSelf);
		Assert.True(s.lamp.victSeq.IsPlaying);
		Assert.False(player.gameObject.activeSelf);
		Assert.False(s.ghost.gameObject.activeSelf);
	}

	static Item Pickup(string name, float x, Item.ItemType type, PickupInventory inventory)
	{
		Item item = Solid<Item>(name, x, 0);
		item.GetComponent<BoxCollider2D>().isTrigger = true;
		item.gameObject.AddComponent<MeshRenderer>();
		item.inventory = inventory;
		item.type = type;
		item.particles = new GameObject(name + "Sparkle").AddComponent<ParticleSystem>();
		return item;
	}

	[Fact]
	public void TeleportMazeAFireballSendsThePlayerToTheLevelStartAndResetsTheLevel()
	{
		// The level reset stream is static: played again after the page was left (the scene unloaded),
		// the reset reaches only the second visit's level.
		PlayTeleportMaze();
		EngineHost.Reset();
		PlayTeleportMaze();
	}

	[Fact]
	public void TeleportMazeASecondSlowInsideTheSlowdownStillEndsAtFullSpeed()
	{
		PickupInventory inventory = new GameObject("Inventory").AddComponent<PickupInventory>();
		GameObject wiz = new GameObject("Wiz");
		wiz.SetActive(false);
		wiz.AddComponent<Rigidbody2D>().gravityScale = 0;
		LocamotionWander walk = wiz.AddComponent<LocamotionWander>();
		walk.motionRoot = wiz.transform;
		walk.motionForce = 20;
		SpeedEffector slow = wiz.AddComponent<SpeedEffector>();
		slow.inventory = inventory;
		slow.locamotion = walk;
		slow.particle = new GameObject("slowed").AddComponent<ParticleSystem>();
		wiz.SetActive(true);
		// Hidden and shown again, a slow still halves the speed once.
		wiz.SetActive(false);
		wiz.SetActive(true);

		inventory.slowPicked = true;
		EngineHost.RunFor(5);
		inventory.slowPicked = true;
		Assert.Equal(5f, walk.motionForce);
		EngineHost.RunFor(16);
		Assert.Equal(20f, walk.motionForce);
	}

	static void PlayTeleportMaze()
	{
		Transform wiz = null;
		Item key = null, scroll = null;
		OpenDoor door = null;
		zalraria.SpawnFireball spawner = null;
		Scene(() =>
		{
			MainCamera();
			new GameObject("clock").AddComponent<TimePulse>();
			var path = new GameObject("CameraPath").AddComponent<camera.CameraPath>();
			path.path.Add(new camera.CameraNode { id = "level1", pos = At("level1", 0, 0) });
			// The player walks by the arrow keys' axis; touching an enemy takes it back to where it started.
			GameObject player = new GameObject("Wiz");
			wiz = player.transform;
			player.tag = "Player";
			wiz.position = new Vector3(-5, 0, 0);
			player.AddComponent<Rigidbody2D>().gravityScale = 0;
			player.AddComponent<CircleCollider2D>().radius = 0.4f;
			KBMove kb = player.AddComponent<KBMove>();
			kb.rotationSpeed = 2;
			FourPointShift shift = player.AddComponent<FourPointShift>();
			shift.kbMove = kb;
			shift.upE = AE("up", 6); shift.downE = AE("down", 6); shift.leftE = AE("left", 6); shift.rightE = AE("right", 6);
			foreach (Element e in new[] { shift.upE, shift.downE, shift.leftE, shift.rightE }) e.transform.SetParent(wiz, false);
			player.AddComponent<SenseContact>();
			SenseContactOnPlayer onPlayer = player.AddComponent<SenseContactOnPlayer>();
			onPlayer.path = path;
			onPlayer.anim = new GameObject("wizSprite");
			onPlayer.anim.transform.SetParent(wiz, false);
			onPlayer.effect = AE("teleport", 6);
			onPlayer.effGeo = new GameObject("teleportFx").transform;

			PickupInventory inventory = new GameObject("Inventory").AddComponent<PickupInventory>();
			key = Pickup("key", -3.5f, Item.ItemType.key, inventory);
			scroll = Pickup("scroll", -2, Item.ItemType.spawn, inventory);
			door = new GameObject("Door").AddComponent<OpenDoor>();
			door.inventory = inventory;
			door.oneS = At("leafOne", 4, 0.5f).gameObject;
			door.twoS = At("leafTwo", 4, -0.5f).gameObject;
			door.oneT = At("leafOneOpen", 4, 2.5f).gameObject;
			door.twoT = At("leafTwoOpen", 4, -2.5f).gameObject;
			// The scroll calls a fireball at x = 1 once its appear animation has run.
			spawner = new GameObject("FireballSpawner").AddComponent<zalraria.SpawnFireball>();
			spawner.transform.position = new Vector3(1, 0, 0);
			spawner.inventory = inventory;
			spawner.bombAppearDelay = 0.5f;
			spawner.anim = new GameObject("appear").AddComponent<tk2dSpriteAnimator>();
			spawner.anim.DefaultClip.frameCount = 6;
			spawner.anim.gameObject.SetActive(false);
			spawner.partcle = new GameObject("fireballDie").AddComponent<ParticleSystem>();
			GameObject fireball = new GameObject("Fireball");
			fireball.tag = "Enemy";
			fireball.AddComponent<Rigidbody2D>().isKinematic = true;
			fireball.AddComponent<CircleCollider2D>().isTrigger = true;
			spawner.fireBall = EngineHost.MakePrefab(fireball);
		});
		// The page hidden and shown again: still one fireball a spawn.
		spawner.gameObject.SetActive(false);
		spawner.gameObject.SetActive(true);

		EngineHost.SetAxis("Horizontal", 1);
		RunUntil(() => !scroll.GetComponent<BoxCollider2D>().enabled, 2);
		Assert.False(key.GetComponent<BoxCollider2D>().enabled);
		Assert.True(door.inState);
		RunUntil(() => spawner.transform.childCount > 0, 1);
		Assert.True(wiz.position.x < 0);
		EngineHost.Step();
		Assert.Equal(1, spawner.transform.childCount);
		// A second scroll's spawn takes the place of the live fireball.
		EngineHost.SetAxis("Horizontal", 0);
		spawner.inventory.spawnerPicked = true;
		EngineHost.RunFor(1.5f);
		Assert.Equal(1, spawner.transform.childCount);
		EngineHost.SetAxis("Horizontal", 1);

		// The player walks on into the fireball.
		RunUntil(() => wiz.position.x < -4.9f, 2);
		EngineHost.SetAxis("Horizontal", 0);
		Assert.Equal(new Vector3(-5, 0, 0), wiz.position);
		Assert.False(wiz.GetComponent<KBMove>().enabled);
		Assert.True(key.GetComponent<BoxCollider2D>().enabled && key.GetComponent<MeshRenderer>().enabled);
		Assert.True(scroll.GetComponent<BoxCollider2D>().enabled);
		Assert.False(door.inState);
		EngineHost.Step();
		Assert.Equal(0, spawner.transform.childCount);
		Assert.True(spawner.partcle.gameObject.activeSelf);
		RunUntil(() => wiz.GetComponent<KBMove>().enabled, 1.5f);
	}
}
