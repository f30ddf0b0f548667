/*
 * Plays five choice mini-games (barrels, face fears, treasure chests, guess voice and colour
 * match) through the engine host and checks them by what a player would see. Each test builds its
 * scene from game objects, steps or runs the host, clicks world positions and then asserts on game
 * states, playing sequences, active objects, string events and recorded analytics wins. Listen is
 * the only shared state: it hooks delegates onto the global StringEvents bus and stores them in
 * listeners, and Dispose removes them before the base teardown. Barrels and PlayRound, FaceFears
 * and Monsters, and KeyPickup and ScoreLabel build the fixtures and drive the steps that several
 * tests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BarrelsGame;
using ColorMatchGame;
using FaceFearsGame;
using TreasureChestGame;
using UniRx;
using UnityEngine;
using Xunit;

public class ChoiceGamesTests : EngineTest
{

	/// <summary>
	/// Each key paired with the exact delegate instance registered for it, because RemoveListener
	/// needs that same key and delegate to unhook it.
	/// </summary>
	readonly List<KeyValuePair<string, StringEventDelegate>> listeners = new List<KeyValuePair<string, StringEventDelegate>>();

	/// <summary>Records the given string events as they are raised (the string bus is never reset, so Dispose unhooks).</summary>
	List<string> Listen(params string[] keys)
	{
		var heard = new List<string>();
		foreach (string key in keys)
		{
			string k = key;
			// The delegate ignores the event's arguments and adds only its key, so heard lists
			// event names in the order they were raised, with repeats.
			StringEventDelegate d = args => heard.Add(k);
			StringEvents.instance.AddListener(k, d);
			listeners.Add(new KeyValuePair<string, StringEventDelegate>(k, d));
		}
		return heard;
	}

	public override void Dispose()
	{
		foreach (var l in listeners) StringEvents.instance.RemoveListener(l.Key, l.Value);
		base.Dispose();
	}

	/// <summary>
	/// Gives the templates' scoreTextBox fields a controller whose object also carries a TextBox.
	/// </summary>
	static TextBoxController ScoreLabel()
	{
		GameObject label = new GameObject("score label");
		label.AddComponent<CatlikeCoding.TextBox.TextBox>();
		return label.AddComponent<TextBoxController>();
	}

	// ---- Barrels ----

	class BarrelsScene { public BarrelsGameManager manager; public GameObject resetButton; public Barrel[] barrels; public List<string> wins = new List<string>(); }

	/// <summary>Four barrels at different heights, built by BarrelsGameMaker; the fourth appears on level 1.
	/// The reset button plays its spin Sequence on click, which raises the GenericGameEvent at frame 0.</summary>
	static BarrelsScene Barrels(Sequence intro = null)
	{
		MainCamera();
		var scene = new BarrelsScene();
		var maker = new GameObject("BarrelsGame").AddComponent<BarrelsGameMaker>();
		// The ten-frame barrel animation set at 524 splits into a rise over frames 0 to 4 and a
		// fall over frames 4 to 8.
		maker.BarrelUpStartFrameToInit = 0; maker.BarrelUpEndFrameToInit = 4;
		maker.BarrelDownStartFrameToInit = 4; maker.BarrelDownEndFrameToInit = 8;
		for (int i = 0; i < 4; i++)
		{
			GameObject barrel = new GameObject("barrel" + i);
			// Barrel i sits at x = -3 + 2i and y = -1 + 0.5i, so the four barrels are at (-3, -1),
			// (-1, -0.5), (1, 0) and (3, 0.5). Each has its own click point.
			barrel.transform.position = new Vector3(-3 + 2 * i, -1 + 0.5f * i, 0);
			AfterEffectAnimation anim = barrel.AddComponent<AfterEffectAnimation>();
			anim.totalFrames = 10; anim.PlayOnStart = false;
			// Only barrel index 1 is the target, and only that set gets a victory sequence.
			var set = new BarrelSetToInit { name = "set" + i, BarrelObj = barrel, BarrelAnimation = anim, ObjectIsTarget = i == 1 };
			set.objectSequence = Seq("object" + i, 4);
			if (set.ObjectIsTarget) set.objectVictorySequence = Seq("objectVictory", 4);
			maker.barrelSetsToInit.Add(set);
		}
		// The designer sets the last barrel's level and wires the reset button and the progress marks.
		Build(() => maker.init = true, () =>
		{
			// The manager is read from the maker's own object after the first callback has set
			// init.
			scene.manager = maker.GetComponent<BarrelsGameManager>();
			// The fourth barrel is hidden while difficultyLevel is 0 and appears once it reaches
			// 1, as the first barrel test checks.
			scene.manager.barrelSets[3].levelAppearsOn = 1;
			scene.manager.useThisIntro = intro;
			scene.resetButton = new GameObject("ResetButton");
			scene.resetButton.transform.position = new Vector3(0, 3.5f, 0);
			scene.resetButton.AddComponent<BoxCollider2D>();
			Sequence spin = scene.resetButton.AddComponent<Sequence>();
			spin.durationInFrames = 3;
			spin.playOnClick = true;
			// The event element sits at frame 0 of the three-frame spin, so a click raises the
			// GenericGameEvent as soon as the spin starts.
			spin.AddElement(scene.resetButton.AddComponent<RaiseGenericGameEventElement>(), 0);
			scene.manager.resetButtonAnimSequence = spin;
			// The manager hides this button while a round is running; PlayRound checks that it is
			// inactive right after the click.
			scene.manager.resetButtonToDisable = scene.resetButton;
			for (int i = 0; i < 3; i++)
			{
				scene.manager.progressCount.Add(new GameObject("progress" + i).AddComponent<Element>());
				scene.manager.progressReduce.Add(new GameObject("reduce" + i).AddComponent<Element>());
			}
		});
		// Barrels are taken in the order of the manager's barrelSets, so scene.barrels[3] is the
		// set whose level was raised above.
		scene.barrels = scene.manager.barrelSets.Select(s => s.barrel).ToArray();
		// Every gameWin report stores its "page name" field. AddTo ends the subscription when the
		// manager's GameObject is destroyed.
		AnalyticsEvents.instance.gameWin.Subscribe(d => scene.wins.Add((string)d["page name"])).AddTo(scene.manager.gameObject);
		// The tests expect InitialRevealState and a playing target show sequence right after this
		// single step.
		EngineHost.Step();
		return scene;
	}

	/// <summary>Waits for the reset button, clicks it, and waits through the hiding and the mix until a choice is awaited.</summary>
	static void PlayRound(BarrelsScene scene)
	{
		// A round passes through WaitingForNextRound with the button shown, then
		// IndicateAndHideTarget once it is clicked, then WaitingForUserChoice. The last wait lets
		// every barrel stop moving before a test clicks one.
		RunUntil(() => scene.manager.state.State is WaitingForNextRoundState, 20);
		Assert.True(scene.resetButton.activeSelf);
		EngineHost.ClickWorld(scene.resetButton.transform.position);
		RunUntil(() => scene.manager.state.State is IndicateAndHideTargetState, 5);
		Assert.False(scene.resetButton.activeSelf);
		RunUntil(() => scene.manager.state.State is WaitingForUserChoiceState, 20);
		RunUntil(() => scene.barrels.All(b => !b.moving), 5);
	}

	[Fact]
	public void BarrelsRightBarrelWinsRaisesDifficultyAndUnlocksTheLastBarrel()
	{
		BarrelsScene scene = Barrels();
		Assert.IsType<InitialRevealState>(scene.manager.state.State);
		Assert.True(scene.manager.targetSet.showSequence.IsPlaying);
		Assert.False(scene.barrels[3].gameObject.activeSelf);

		PlayRound(scene);
		EngineHost.ClickWorld(scene.manager.targetSet.barrel.transform.position);
		Assert.IsType<RevealVictoryState>(scene.manager.state.State);
		// Difficulty rises from 0 to 1 on the correct pick itself, but the win is not recorded
		// yet.
		Assert.Equal(1, scene.manager.difficultyLevel);
		Assert.True(scene.manager.targetSet.victorySequence.IsPlaying);
		Assert.Empty(scene.wins);

		// The win and the fourth barrel both appear only when the victory reveal has ended and the
		// game waits for the next round.
		RunUntil(() => scene.manager.state.State is WaitingForNextRoundState, 20);
		Assert.True(scene.barrels[3].gameObject.activeSelf);
		Assert.Equal(new[] { "BarrelsGame" }, scene.wins);
	}

	[Fact]
	public void BarrelsWrongBarrelIsALossAndRevealsTheTarget()
	{
		BarrelsScene scene = Barrels();
		PlayRound(scene);
		BarrelSet wrong = scene.manager.barrelSets.First(s => !s.ObjectIsTarget);
		EngineHost.ClickWorld(wrong.barrel.transform.position);
		// A wrong pick plays that barrel's own show sequence first and leaves difficultyLevel at
		// 0.
		Assert.IsType<RevealLossState>(scene.manager.state.State);
		Assert.Same(wrong, scene.manager.wrongSet);
		Assert.True(wrong.showSequence.IsPlaying);
		Assert.Equal(0, scene.manager.difficultyLevel);

		// The target's show sequence follows the wrong one. Because no level was gained, the
		// fourth barrel stays hidden and no win is recorded.
		RunUntil(() => scene.manager.targetSet.showSequence.IsPlaying, 5);
		RunUntil(() => scene.manager.state.State is WaitingForNextRoundState, 20);
		Assert.False(scene.barrels[3].gameObject.activeSelf);
		Assert.Empty(scene.wins);
	}

	[Fact]
	public void BarrelsOpeningWaitsForItsIntro()
	{
		// One second in, the intro is still playing and the state is still InitialReveal, so the
		// opening waits for the intro to finish.
		BarrelsScene scene = Barrels(Seq("intro", 12));
		EngineHost.RunFor(1f);
		Assert.True(scene.manager.useThisIntro.IsPlaying);
		Assert.IsType<InitialRevealState>(scene.manager.state.State);
		RunUntil(() => scene.manager.state.State is WaitingForNextRoundState, 5);
	}

	// ---- Face fears ----

	/// <summary>Two monsters from FaceFearsTemplate (one second character sequences, 20 points to win at 10
	/// a kill, a spawn every second); the designer then spreads the buttons out.</summary>
	static FaceFearsTemplate FaceFears()
	{
		MainCamera();
		var t = new GameObject("FaceFears").AddComponent<FaceFearsTemplate>();
		t.charIntroSequence = Seq("charIntro", 6);
		t.charScaredSequence = Seq("charScared", 6);
		t.charWaitingSequence = Seq("charWaiting", 6);
		t.charWrongSequence = Seq("charWrong", 6);
		t.charVictorySequence = Seq("charVictory", 6);
		t.charMinorVictorySequence = Seq("charMinorVictory", 6);
		t.scoreTextBox = ScoreLabel();
		// With 10 points a kill, a score of 20 takes exactly two kills.
		t.scoreToWin = 20;
		t.timeToDelayReward = 1;
		// A single level from score 0 with minimum and maximum spawn time both set to 1 makes
		// spawns come at a steady one-second interval.
		t.difficultyLevels.Add(new DifficultyLevelToInit { scoreToReach = 0, newMinSpawnTime = 1, newMaxSpawnTime = 1 });
		foreach (string name in new[] { "Ghost", "Spider" })
		{
			GameObject anim = new GameObject(name + "Anim");
			anim.AddComponent<AfterEffectAnimation>().PlayOnStart = false;
			t.monsterMatches.Add(new MonsterMatchToInit
			{
				name = name, monsterAEAnim = anim,
				introMonsterSequence = Seq(name + "Intro", 3), idleMonsterSequence = Seq(name + "Idle", 6),
				victoryMonsterSequence = Seq(name + "Victory", 3), deathMonsterSequence = Seq(name + "Death", 3)
			});
		}
		var background = new GameObject("Background").AddComponent<GameBasics.BuildBackgroundAnim>();
		Build(() => { t.init = true; background.init = true; }, () =>
		{
			// Buttons at x = -3 and x = 3 keep the two click points apart.
			t.transform.Find("Buttons/GhostButton").position = new Vector3(-3, -3, -1);
			t.transform.Find("Buttons/SpiderButton").position = new Vector3(3, -3, -1);
		});
		return t;
	}

	static Monster[] Monsters(FaceFearsTemplate t)
	{
		// The monsters are the objects of the GameObjectPool on the child named "Monsters"; the
		// NotNull check fails fast if the template built no such child.
		Transform pool = t.transform.Find("Monsters");
		Assert.NotNull(pool);
		return pool.GetComponent<GameBasics.GameObjectPool>().objects.Select(o => o.GetComponent<Monster>()).ToArray();
	}

	[Fact]
	public void FaceFearsPressingTheMonstersButtonsKillsThemUntilTheScoreWins()
	{
		FaceFearsTemplate t = FaceFears();
		List<string> heard = Listen("MonsterDied", "MonsterWon", "GameFinished");
		GameObject buttons = t.transform.Find("Buttons").gameObject;
		Monster[] monsters = Monsters(t);
		EngineHost.Step();
		// The background is built in the same Build call, and its NativeAnimElement clip override
		// must be named "BackgroundAnim".
		Assert.Equal("BackgroundAnim", GameObject.Find("Background").GetComponent<NativeAnimElement>().clipOverride.name);
		Assert.True(t.charIntroSequence.IsPlaying);
		Assert.False(buttons.activeSelf);

		// The buttons stay hidden during the character intro and appear together with the waiting
		// sequence.
		RunUntil(() => t.charWaitingSequence.IsPlaying && buttons.activeSelf, 3);
		for (int kill = 1; kill <= 2; kill++)
		{
			// A kill needs an active monster that has reached IdleState. Clicking its button puts
			// it into DeathState at once and raises MonsterDied once per kill.
			RunUntil(() => monsters.Any(m => m.gameObject.activeSelf && m.state.State is IdleState), 5);
			Monster monster = monsters.First(m => m.gameObject.activeSelf);
			EngineHost.ClickWorld(monster.button.transform.position);
			Assert.IsType<DeathState>(monster.state.State);
			Assert.Equal(kill, heard.Count(h => h == "MonsterDied"));
			// The monster deactivates after dying, while its death bubble stays active.
			RunUntil(() => !monster.gameObject.activeSelf, 2);
			Assert.True(monster.deathBubble.activeSelf);
		}
		// After two kills the score is 2 × 10 = 20, which equals scoreToWin. GameFinished follows,
		// then the victory sequence, and no monster ever raises MonsterWon.
		RunUntil(() => heard.Contains("GameFinished"), 3);
		Assert.Equal(20, t.GetComponentInChildren<GameBasics.ScoreKeeper>().score);
		RunUntil(() => t.charVictorySequence.IsPlaying, 3);
		Assert.DoesNotContain("MonsterWon", heard);
	}

	[Fact]
	public void FaceFearsAWrongPressMakesTheCharacterWrongThenWaitAgain()
	{
		FaceFearsTemplate t = FaceFears();
		List<string> heard = Listen("MonsterDied", "OnButtonMissed", "WrongEnded");
		GameObject buttons = t.transform.Find("Buttons").gameObject;
		Monster[] monsters = Monsters(t);
		RunUntil(() => monsters.Any(m => m.gameObject.activeSelf), 5);
		// This monster is inactive when its button is clicked, so the click is a miss.
		Monster absent = monsters.First(m => !m.gameObject.activeSelf);

		EngineHost.ClickWorld(absent.button.transform.position);
		// A miss raises only OnButtonMissed, plays the wrong sequence and hides the buttons. After
		// WrongEnded the waiting sequence and the buttons return, and no kill is counted.
		Assert.Equal(new[] { "OnButtonMissed" }, heard);
		Assert.True(t.charWrongSequence.IsPlaying);
		Assert.False(buttons.activeSelf);

		RunUntil(() => heard.Contains("WrongEnded"), 2);
		Assert.True(t.charWaitingSequence.IsPlaying);
		Assert.True(buttons.activeSelf);
		Assert.DoesNotContain("MonsterDied", heard);
	}

	// ---- Treasure chests ----

	/// <summary>A key pickup as a page holds it: a collider, the sequence it plays and the sprite fade.</summary>
	static KeyButton KeyPickup(string keyID, float x)
	{
		GameObject go = new GameObject("key " + keyID);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<BoxCollider2D>();
		KeyButton key = go.AddComponent<KeyButton>();
		key.keyID = keyID;
		// The sequence name comes from the key ID, so each pickup plays its own sequence.
		key.SequenceToPlay = Seq(keyID + "SEQ", 6);
		var fade = go.AddComponent<FadeInSpriteElement>();
		fade.spriteRenderers = new[] { go.AddComponent<SpriteRenderer>() };
		fade.fadeOut = true;
		key.fadeOutElement = fade;
		return key;
	}

	[Fact]
	public void TreasureChestOpensWithTheKeysPickedUpOnEarlierPages()
	{
		MainCamera();
		KeyButton[] pickups = { KeyPickup("Bronze1", -2), KeyPickup("Bronze2", 2) };
		EngineHost.Step();
		// Each pickup stores 1 under "Key" plus its keyID in PlayerPrefs as soon as it is clicked.
		foreach (KeyButton pickup in pickups) EngineHost.ClickWorld(pickup.transform.position);
		Assert.Equal(1, PlayerPrefs.GetInt("KeyBronze1"));
		Assert.Equal(1, PlayerPrefs.GetInt("KeyBronze2"));
		// Within 1.6 seconds both pickup sequences are playing and both colliders are disabled, so
		// a key cannot be clicked twice.
		EngineHost.RunFor(1.6f);
		Assert.All(pickups, p => Assert.True(p.SequenceToPlay.IsPlaying));
		Assert.All(pickups, p => Assert.False(p.GetComponent<Collider2D>().enabled));

		// The chest page: the template builds the chests, the scene adds the buttons they enable.
		var template = new GameObject("Chests").AddComponent<TreasureChestTemplate>();
		template.openChestsOnStart = true;
		var bronzeLocks = new List<Sequence> { Seq("bronzeLock1", 6), Seq("bronzeLock2", 6) };
		// The bronze chest needs both picked-up keys. The gold chest needs Gold1, which was never
		// picked up.
		template.treasureSets.Add(new TreasureSetToInit { name = "BronzeChest", lockOpenSequences = bronzeLocks,
			keys = { new KeySetToInit { keyID = "Bronze1" }, new KeySetToInit { keyID = "Bronze2" } } });
		template.treasureSets.Add(new TreasureSetToInit { name = "GoldChest", lockOpenSequences = { Seq("goldLock", 6) },
			keys = { new KeySetToInit { keyID = "Gold1" } } });
		Build(() => template.init = true);
		// Once the chest page is built, the pickups from the earlier page are inactive.
		Assert.All(pickups, p => Assert.False(p.gameObject.activeSelf));
		TreasureChest bronze = template.transform.Find("BronzeChest").GetComponent<TreasureChest>();
		TreasureChest gold = template.transform.Find("GoldChest").GetComponent<TreasureChest>();
		foreach (TreasureChest chest in new[] { bronze, gold })
		{
			// Buttons and key sprites start hidden, so the next step shows exactly which of them
			// each chest turns on.
			chest.buttonToEnableOnOpen = new GameObject(chest.name + "Button");
			chest.buttonToEnableOnOpen.SetActive(false);
			foreach (Key key in chest.keys) key.spriteObject.SetActive(false);
		}

		EngineHost.Step();
		// After one step only the second bronze lock sequence is playing, and all of the bronze
		// chest's buttons and key sprites are on. Nothing of the gold chest changes.
		Assert.False(bronzeLocks[0].IsPlaying);
		Assert.True(bronzeLocks[1].IsPlaying);
		Assert.True(bronze.buttonToEnableOnOpen.activeSelf);
		Assert.All(bronze.keys, k => Assert.True(k.keyFound && k.spriteObject.activeSelf));
		Assert.False(gold.lockOpenSequences[0].IsPlaying);
		Assert.False(gold.buttonToEnableOnOpen.activeSelf);
		Assert.False(gold.keys[0].spriteObject.activeSelf);
	}

	// ---- Guess voice ----

	[Fact]
	public void GuessVoicePressingEachAnimalWhoseVoicePlaysWinsTheGame()
	{
		MainCamera();
		var t = new GameObject("GuessVoice").AddComponent<GuessVoiceTemplate>();
		foreach (string name in new[] { "Cow", "Dog" })
			t.animalMatches.Add(new AnimalMatchToInit { name = name, animalSequence = Seq(name + "SEQ", 6) });
		t.sillhouetteSequence = Seq("sillhouette", 6);
		t.sillhouetteFadeSequence = Seq("sillhouetteFade", 6);
		t.CharIntroSequence = Seq("charIntro", 6);
		t.CharWaitingSequence = Seq("charWaiting", 6);
		t.CharWrongChoiceSequence = Seq("charWrong", 6);
		t.CharIdleSequence = Seq("charIdle", 6);
		t.CharMinorVictorySequence = Seq("charMinorVictory", 6);
		t.CharVictorySequence = Seq("charVictory", 6);
		t.scoreTextBox = ScoreLabel();
		t.spinnerObjectToEnableOnWin = new GameObject("spinner");
		t.spinnerObjectToEnableOnWin.SetActive(false);
		t.sceneDecorParents.Add(new GameObject("decor A"));
		t.sceneDecorParents.Add(new GameObject("decor B"));
		// The designer spreads the buttons out.
		Build(() => t.init = true, () =>
		{
			t.transform.Find("Buttons/Cow").position = new Vector3(-3, -3, -1);
			t.transform.Find("Buttons/Dog").position = new Vector3(3, -3, -1);
			// A saved scene holds an unset string field as "", not null.
			t.transform.Find("SpinnerEnabler").GetComponent<EnableObjectOnString>().disableString = "";
		});
		List<string> heard = Listen("OnButtonReact", "OnButtonMissed", "AnimalFinished", "GameFinished");
		GameObject buttons = t.transform.Find("Buttons").gameObject;
		// The reactors come from the GameObjectPool on the "Reactors" child, and all of them start
		// inactive.
		var reactors = t.transform.Find("Reactors").GetComponent<GameBasics.GameObjectPool>().objects;
		EngineHost.Step();
		Assert.True(t.CharIntroSequence.IsPlaying);
		Assert.All(reactors, r => Assert.False(r.activeSelf));

		for (int round = 1; round <= 2; round++)
		{
			// Each round exactly one reactor is both active and available to press, and its
			// shadowSequence child plays. The animal's name is the reactor's name with "React"
			// removed, for example "CowReact" becomes "Cow", which locates the matching button.
			RunUntil(() => buttons.activeSelf, 5);
			GameObject voice = reactors.Single(r => r.activeSelf && r.GetComponent<GameBasics.ButtonReactor>().availableToPress);
			Assert.True(voice.transform.Find("shadowSequence").GetComponent<Sequence>().IsPlaying);
			string animal = voice.name.Replace("React", "");
			EngineHost.ClickWorld(t.transform.Find("Buttons/" + animal).position);
			// A correct press raises OnButtonReact once per round, switches the character to idle,
			// hides the buttons and plays that animal's sequence.
			Assert.Equal(round, heard.Count(h => h == "OnButtonReact"));
			Assert.True(t.CharIdleSequence.IsPlaying);
			Assert.False(buttons.activeSelf);
			Assert.True(t.animalMatches.Single(a => a.name == animal).animalSequence.IsPlaying);
			// The next round starts only after AnimalFinished has been raised as many times as the
			// round number.
			RunUntil(() => heard.Count(h => h == "AnimalFinished") == round, 3);
		}
		// After both animals, GameFinished is raised exactly once, the victory sequence plays and
		// the spinner object is enabled. No press along the way counts as a miss.
		Assert.Equal(new[] { "GameFinished" }, heard.Where(h => h == "GameFinished"));
		Assert.True(t.CharVictorySequence.IsPlaying);
		Assert.True(t.spinnerObjectToEnableOnWin.activeSelf);
		Assert.DoesNotContain("OnButtonMissed", heard);
	}

	// ---- Colour match ----

	[Fact]
	public void ColourMatchPaintingEverySpotWithItsColourWins()
	{
		MainCamera();
		var manager = new GameObject("ColorMatch").AddComponent<ColorMatchGameManager>();
		manager.matchSequence = Seq("match", 6);
		manager.mismatchSequence = Seq("mismatch", 6);
		manager.victorySequence = Seq("victory", 6);
		ColorMatchGame.ColorPicker red = Clickable<ColorMatchGame.ColorPicker>("red", -3, -3), blue = Clickable<ColorMatchGame.ColorPicker>("blue", 3, -3);
		ColorSpot roof = Clickable<ColorSpot>("roof", -3, 2), door = Clickable<ColorSpot>("door", 0, 2), sky = Clickable<ColorSpot>("sky", 3, 2);
		// Red paints roof and door, and blue paints sky. Victory needs all three spots painted
		// with their own colour.
		manager.colors.Add(new ColorSet { color = red, spotsUsing = { roof, door } });
		manager.colors.Add(new ColorSet { color = blue, spotsUsing = { sky } });
		EngineHost.Step();

		EngineHost.ClickWorld(red.transform.position);
		Assert.Same(red, manager.currentlySelected);
		// Painting sky while red is selected plays the mismatch sequence and leaves sky's
		// SpriteRenderer off.
		EngineHost.ClickWorld(sky.transform.position);
		Assert.True(manager.mismatchSequence.IsPlaying);
		Assert.False(sky.GetComponent<SpriteRenderer>().enabled);

		EngineHost.ClickWorld(roof.transform.position);
		Assert.True(manager.matchSequence.IsPlaying);
		Assert.True(roof.GetComponent<SpriteRenderer>().enabled);
		// Door completes the red spots. After blue is selected, the last SpriteRenderer under the
		// red picker is off.
		EngineHost.ClickWorld(door.transform.position);
		EngineHost.ClickWorld(blue.transform.position);
		Assert.Same(blue, manager.currentlySelected);
		Assert.False(red.GetComponentsInChildren<SpriteRenderer>().Last().enabled);
		// Victory waits for the final spot: only painting sky with blue starts the victory
		// sequence.
		Assert.False(manager.victorySequence.IsPlaying);
		EngineHost.ClickWorld(sky.transform.position);
		Assert.True(manager.victorySequence.IsPlaying);
		Assert.True(sky.GetComponent<SpriteRenderer>().enabled);
	}
}
