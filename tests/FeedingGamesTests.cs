/*
 * Drives several feeding mini-games through EngineHost the way a player would: each case builds
 * the scene objects, lets Build run the game's init in edit mode with an optional designer
 * callback that places what init created, enters play mode, then simulates mouse drags and steps
 * frames while asserting on playing sequences, active objects and the pages reported by analytics
 * win events. Static helpers assemble recurring pieces (draggables, registered After Effects
 * elements, triggers, counters, the whole Robin scene). Wins must be subscribed after Build, so
 * only wins raised during play are collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Xunit;

public class FeedingGamesTests : EngineTest
{

	/// <summary>Builds as EngineTest.Build does, then runs the first frame of play.</summary>
	static new void Build(Action tick, Action designer = null)
	{
		// The base Build leaves EditMode off but has not stepped since; this Step is the first
		// frame in play mode, so play-mode startup runs before a case reads state or drags.
		EngineTest.Build(tick, designer);
		EngineHost.Step();
	}

	/// <summary>
	/// Positions are read when called and converted to screen points through Camera.main, so
	/// MainCamera must already exist.
	/// </summary>
	static void Drag(Transform item, Transform to) { Drag(item.position, to.position); }

	/// <summary>
	/// Collects the "page name" of each gameWin event raised from now on, in order; the list fills
	/// as events arrive and is compared to expect exactly one win.
	/// </summary>
	static List<string> Wins()
	{
		var wins = new List<string>();
		AnalyticsEvents.instance.gameWin.Subscribe(d => wins.Add((string)d["page name"]));
		return wins;
	}

	// ---- Feed animals ----

	[Fact]
	public void FeedAnimalsFeedingEveryAnimalItsFoodWins()
	{
		MainCamera();
		// The children "dragItems/<food>" and "spots/<food>_spot" looked up in the designer step
		// are expected to be created by Init from the sprite names given here.
		var manager = new GameObject("FeedAnimals").AddComponent<FeedAnimalsGame.FeedAnimalsGameManager>();
		manager.victorySequence = Seq("victory", 6);
		// One match set per food, each with its own match and refuse sequence of 6 frames;
		// matchPairs[0] becomes the rabbit (carrot) and [1] the dog (bone).
		foreach (string food in new[] { "carrot", "bone" })
			manager.matchSetsToInit.Add(new FeedAnimalsGame.MatchSetToInit { sprite = Art(food), matchSequence = Seq(food + "Match", 6), spotsMismatchSequence = Seq(food + "Refuse", 6) });
		// The designer places the food above the rabbit and the dog.
		Build(() => manager.Init = true, () =>
		{
			// Items sit at z -1 and spots at z 1; the item at (-2, 2, -1) is also where the
			// rabbit's food must return after a wrong drop.
			manager.transform.Find("dragItems/carrot").position = new Vector3(-2, 2, -1);
			manager.transform.Find("dragItems/bone").position = new Vector3(2, 2, -1);
			manager.transform.Find("spots/carrot_spot").position = new Vector3(-6, -3, 1);
			manager.transform.Find("spots/bone_spot").position = new Vector3(6, -3, 1);
		});
		List<string> wins = Wins();
		FeedAnimalsGame.MatchPair rabbit = manager.matchPairs[0], dog = manager.matchPairs[1];

		// The carrot dropped on the bone's spot plays that spot's pair's refuse sequence and
		// leaves the carrot active.
		Drag(rabbit.itemToSnap, dog.spotToSnapTo);
		Assert.True(dog.spotsMismatchSequence.IsPlaying);
		Assert.True(rabbit.itemToSnap.gameObject.activeSelf);
		// The next Drag starts from the item's current position, so wait up to 5 s until it is
		// back at its start.
		RunUntil(() => rabbit.itemToSnap.position == new Vector3(-2, 2, -1), 5);

		Drag(rabbit.itemToSnap, rabbit.spotToSnapTo);
		Assert.True(rabbit.matchSequence.IsPlaying);
		Assert.False(rabbit.itemToSnap.gameObject.activeSelf);
		// One matched pair out of two is not enough for victory.
		Assert.False(manager.victorySequence.IsPlaying);
		Drag(dog.itemToSnap, dog.spotToSnapTo);
		Assert.False(dog.itemToSnap.gameObject.activeSelf);
		Assert.True(manager.victorySequence.IsPlaying);
		// Exactly one win, reported with page name "FeedAnimals".
		Assert.Equal(new[] { "FeedAnimals" }, wins);
	}

	// ---- Feed animals multi ----

	[Fact]
	public void FeedAnimalsMultiCountsFoodOnlyForAnAnimalThatIsNotEatingAndWins()
	{
		MainCamera();
		var manager = new GameObject("FeedAnimalsMulti").AddComponent<FeedAnimalsGameMulti.FeedAnimalsGameMultiManager>();
		manager.victorySequence = Seq("victory", 6);
		foreach (string animal in new[] { "Cow", "Goat" })
			manager.animalsToInit.Add(new FeedAnimalsGameMulti.AnimalToInit { animalName = animal, animalMisMatchSequence = Seq(animal + "Refuse", 6) });
		Sequence cowHay = Seq("CowEatsHay", 6), goatHay = Seq("GoatEatsHay", 6), goatApple = Seq("GoatEatsApple", 6);
		// Hay matches both animals, each with its own eating sequence; apple matches only the
		// goat, so apple on the cow is a mismatch.
		manager.matchSetsToInit.Add(new FeedAnimalsGameMulti.MatchSetToInit { sprite = Art("hay"), animals = {
			new FeedAnimalsGameMulti.AnimalMatchToInit { animalName = "Cow", FoodMatchSequence = cowHay },
			new FeedAnimalsGameMulti.AnimalMatchToInit { animalName = "Goat", FoodMatchSequence = goatHay } } });
		manager.matchSetsToInit.Add(new FeedAnimalsGameMulti.MatchSetToInit { sprite = Art("apple"), animals = {
			new FeedAnimalsGameMulti.AnimalMatchToInit { animalName = "Goat", FoodMatchSequence = goatApple } } });
		Build(() => manager.Init = true, () =>
		{
			manager.transform.Find("dragItems/hay").position = new Vector3(-2, 2, -1);
			manager.transform.Find("dragItems/apple").position = new Vector3(2, 2, -1);
			manager.transform.Find("spots/Cow").position = new Vector3(-6, -3, 1);
			manager.transform.Find("spots/Goat").position = new Vector3(6, -3, 1);
		});
		List<string> wins = Wins();
		Transform hay = manager.transform.Find("dragItems/hay"), apple = manager.transform.Find("dragItems/apple");
		Transform cow = manager.transform.Find("spots/Cow"), goat = manager.transform.Find("spots/Goat");

		Drag(apple, cow);
		Assert.True(cow.GetComponent<FeedAnimalsGameMulti.AnimalSpot>().animalMisMatchSequence.IsPlaying);
		Assert.True(apple.gameObject.activeSelf);

		// Hay on the goat plays the goat's hay sequence, not the cow's, and the hay is taken.
		Drag(hay, goat);
		Assert.True(goatHay.IsPlaying);
		Assert.False(cowHay.IsPlaying);
		Assert.False(hay.gameObject.activeSelf);

		// The goat is still eating: the apple is not taken and counts for nothing.
		Drag(apple.position, goat.position);
		Assert.False(goatApple.IsPlaying);
		Assert.True(apple.gameObject.activeSelf);
		Assert.False(manager.victorySequence.IsPlaying);

		// goatHay is 6 frames; once it ends and the apple has returned to (2, 2, -1), the goat
		// accepts it.
		RunUntil(() => !goatHay.IsPlaying, 2);
		RunUntil(() => apple.position == new Vector3(2, 2, -1), 5);
		Drag(apple, goat);
		Assert.False(apple.gameObject.activeSelf);
		Assert.True(manager.victorySequence.IsPlaying);
		// This manager reports the page name "FeedAnimalsGame", not the object's name.
		Assert.Equal(new[] { "FeedAnimalsGame" }, wins);
	}

	// ---- Feed baby ----

	[Fact]
	public void FeedBabyGoodFoodFeedsTheBabyAndShowsProgressBadFoodIsWrong()
	{
		MainCamera();
		new GameObject("clock").AddComponent<GameBasics.TimePulse>();
		var manager = new GameObject("FeedBaby").AddComponent<FeedBabyGame.FeedBabyGameManager>();
		// All three feedback sequences are 6 frames; milk and banana are good food, chili is bad.
		manager.matchSequence = Seq("match", 6);
		manager.mismatchSequence = Seq("mismatch", 6);
		manager.victorySequence = Seq("victory", 6);
		manager.goodItemsToInit.Add(Art("milk"));
		manager.goodItemsToInit.Add(Art("banana"));
		manager.badItemsToInit.Add(Art("chili"));
		// The designer spreads the food out, adds the baby's fullness stages and the mouth that shows what is eaten.
		var stages = new List<GameObject>();
		SpriteRenderer mouth = null;
		// The manager's Start also runs in edit mode, before Init has built "dragItems": the editor logs its exception.
		Build(() => { EngineHost.ThrowExceptions = false; manager.Init = true; }, () =>
		{
			Assert.Contains(EngineHost.Log, l => l.StartsWith("Exception: System.NullReferenceException"));
			manager.babySpot.position = new Vector3(0, -3, 0);
			// The baby's fullness stages: three objects with only stage 0 active at first.
			var enableFrom = manager.babySpot.gameObject.AddComponent<FeedBabyGame.EnableFromList>();
			enableFrom.enableFrom = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				GameObject stage = new GameObject("full" + i);
				stage.SetActive(i == 0);
				enableFrom.enableFrom.Add(stage);
				stages.Add(stage);
			}
			mouth = new GameObject("mouth").AddComponent<SpriteRenderer>();
			var setSprite = mouth.gameObject.AddComponent<FeedBabyGame.SetSprite>();
			// With eatTime 1 the mouth shows the eaten food and hides again; RunUntil below allows
			// 1.5 s for that.
			setSprite.eatTime = 1;
			int n = 0;
			foreach (string food in new[] { "milk", "banana", "chili" })
			{
				Transform item = manager.transform.Find("dragItems/" + food);
				// n is incremented only on the next line, so milk, banana and chili land at x =
				// -4, 0 and 4.
				item.position = new Vector3(-4 + 4 * n, 3, -1);
				var onSnap = item.GetComponent<FeedBabyGame.OnSnapBehaviour>();
				onSnap.enableFrom = enableFrom;
				// Min(++n, 2) gives milk stage 1, banana stage 2 and chili stage 2 as well (n = 3
				// is clamped); chili is bad food, so its target is never reached here.
				onSnap.enableTarget = stages[Math.Min(++n, 2)];
				onSnap.spriteSet = setSprite;
			}
		});
		EngineHost.ThrowExceptions = true;
		List<string> wins = Wins();
		Transform milk = manager.transform.Find("dragItems/milk"), banana = manager.transform.Find("dragItems/banana"), chili = manager.transform.Find("dragItems/chili");
		Assert.False(mouth.enabled);

		// Bad food plays the mismatch, stays in play and leaves stage 0 and the mouth unchanged.
		Drag(chili, manager.babySpot);
		Assert.True(manager.mismatchSequence.IsPlaying);
		Assert.True(chili.gameObject.activeSelf);
		Assert.True(stages[0].activeSelf);
		Assert.False(mouth.enabled);

		Drag(milk, manager.babySpot);
		Assert.True(manager.matchSequence.IsPlaying);
		Assert.False(milk.gameObject.activeSelf);
		// Eating milk switches the active stage from 0 to 1.
		Assert.Equal(new[] { false, true, false }, stages.Select(s => s.activeSelf));
		Assert.True(mouth.enabled);
		Assert.Equal("milk", mouth.sprite.name);
		RunUntil(() => !mouth.enabled, 1.5f);
		// One of two good foods eaten gives no win yet.
		Assert.Empty(wins);

		Drag(banana, manager.babySpot);
		// The second good food reaches stage 2, plays victory and reports one win.
		Assert.Equal(new[] { false, false, true }, stages.Select(s => s.activeSelf));
		Assert.Equal("banana", mouth.sprite.name);
		Assert.True(manager.victorySequence.IsPlaying);
		Assert.Equal(new[] { "FeedBaby" }, wins);
	}

	/// <summary>A draggable piece as a scene holds it: a sprite, a box, Selectable, DragWithMouse and SnapToSpot.</summary>
	static GameBasics.SnapToSpot Draggable(string name, float x, float y)
	{
		// Pieces sit at z -1 with a sprite named after the piece; the SnapToSpot is returned so
		// the caller sets its spot or wrongSpots.
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, -1);
		go.AddComponent<SpriteRenderer>().sprite = Art(name);
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<GameBasics.Selectable>();
		go.AddComponent<GameBasics.DragWithMouse>();
		return go.AddComponent<GameBasics.SnapToSpot>();
	}

	// ---- Feed dogs ----

	[Fact]
	public void FeedDogsEachDogEatsItsRoundsFoodAndAllDanceAtTheEnd()
	{
		MainCamera();
		var manager = new GameObject("FeedDogs").AddComponent<dogs.FeedDogsManager>();
		manager.appearEffect = Seq("appear", 6);
		manager.good = Seq("good", 6);
		manager.bad = Seq("bad", 6);
		// The bowl: the one snap point shared by every food and listed as a wrong spot for the
		// shoe.
		manager.snapPoint = new GameObject("bowl");
		manager.snapPoint.transform.position = new Vector3(0, -3, 0);
		foreach (string name in new[] { "Rex", "Fido" })
			manager.dogData.Add(new dogs.DogAnims { aeAnim = new GameObject(name), idle = Seq(name + "Idle", 6), dance = Seq(name + "Dance", 6),
				eat = Seq(name + "Eat", 6), refuse = Seq(name + "Refuse", 6) });
		// bone, meat and shoe are placed at x = -4, 0 and 4, y = 3.
		float x = -4;
		foreach (string name in new[] { "bone", "meat", "shoe" })
		{
			GameBasics.SnapToSpot snap = Draggable(name, x, 3);
			x += 4;
			// The shoe can only be dropped on a wrong spot and is the only non-food; bone and meat
			// snap to the bowl.
			if (name == "shoe") { snap.wrongSpots.Add(manager.snapPoint.transform); manager.nonFoodList.Add(snap.gameObject); }
			else { snap.spot = manager.snapPoint.transform; manager.foodList.Add(snap.gameObject); }
			snap.gameObject.AddComponent<FeedBabyGame.OnSnapBehaviour>();
		}
		GameObject shoe = manager.nonFoodList[0];
		// ToList copies the food list here, so the case keeps its own order of references to
		// check.
		var foods = manager.foodList.ToList();
		// On the first frame the appear effect plays and every dog is still hidden.
		EngineHost.Step();
		Assert.True(manager.appearEffect.IsPlaying);
		Assert.All(manager.dogData, d => Assert.False(d.aeAnim.activeSelf));

		var fed = new List<dogs.DogAnims>();
		for (int round = 0; round < 2; round++)
		{
			// Each round waits up to 3 s for a dog not yet fed to be shown and idling.
			RunUntil(() => manager.dogData.Any(d => !fed.Contains(d) && d.aeAnim.activeSelf && d.idle.IsPlaying), 3);
			// Single throws unless exactly one unfed dog is shown, so dogs appear one at a time;
			// fed dogs must be hidden.
			dogs.DogAnims dog = manager.dogData.Single(d => !fed.Contains(d) && d.aeAnim.activeSelf);
			Assert.All(fed, d => Assert.False(d.aeAnim.activeSelf));
			fed.Add(dog);
			if (round == 0)
			{
				// Only in the first round: the shoe in the bowl plays the dog's refusal and the
				// bad effect, and the shoe stays.
				Drag(shoe.transform, manager.snapPoint.transform);
				Assert.True(dog.refuse.IsPlaying);
				Assert.True(manager.bad.IsPlaying);
				Assert.True(shoe.activeSelf);
			}
			// Eaten food goes inactive, so round 0 picks the bone and round 1 the meat.
			GameObject food = foods.First(f => f.activeSelf);
			Drag(food.transform, manager.snapPoint.transform);
			Assert.False(food.activeSelf);
			Assert.True(dog.eat.IsPlaying);
			Assert.True(manager.good.IsPlaying);
			// The shoe's collider is disabled once the dog eats.
			Assert.False(shoe.GetComponent<BoxCollider2D>().enabled);
		}
		// After both dogs ate, all of them are shown and dancing within 4 s.
		RunUntil(() => manager.dogData.All(d => d.aeAnim.activeSelf && d.dance.IsPlaying), 4);
	}

	// ---- Good and bad food ----

	/// <summary>An animation the game finds by name: a registered After Effects element playing frames 0 to 10 (0.4 s).</summary>
	static AfterEffectElement Registered(string name)
	{
		// 60 frames with PlayOnStart off; the section ends at frame 10, 0.4 s at 25 frames a
		// second.
		GameObject go = new GameObject(name);
		AfterEffectAnimation anim = go.AddComponent<AfterEffectAnimation>();
		anim.totalFrames = 60;
		anim.PlayOnStart = false;
		AfterEffectElement element = go.AddComponent<AfterEffectElement>();
		element.SetToPlayOnlySectionAndClampOnEnd();
		element.sectionEndFrame = 10;
		// RegisterElement makes the element retrievable by its object's name through
		// RegisterElement.Get.
		go.AddComponent<RegisterElement>();
		return element;
	}

	[Fact]
	public void GoodAndBadFoodEachPlacedPieceMovesHappinessByOneUntilTheWin()
	{
		MainCamera();
		// Nine registered animations keyed by name, so asserts can check which one the food
		// control started.
		var anims = new[] { "IdleAnim", "BellyRubAnim", "GoodGroup", "SatisfiedAnim", "Win", "BadAnim", "BadGroup", "BloatAnim", "Louse" }
			.ToDictionary(n => n, Registered);
		Transform page = new GameObject("GoodBadFoodPage").transform;
		Transform points = new GameObject("SpawnPoints").transform;
		points.parent = page;
		// Three spawn points under "SpawnPoints", at x = -4, 0 and 4, y = 3.
		for (int i = 0; i < 3; i++)
		{
			Transform point = new GameObject("point" + i).transform;
			point.parent = points;
			point.position = new Vector3(-4 + 4 * i, 3, -1);
		}
		Transform mouth = new GameObject("mouth").transform;
		mouth.position = new Vector3(0, -3, 0);
		var control = new GameObject("FoodControl").AddComponent<FoodControl>();
		control.transform.parent = page;
		control.playAgainBtn = new GameObject("playAgain");
		// Happiness counts up to numToGen 3 from RTValue 2: bad food takes it to 1, then two good
		// foods to 2 and 3, which wins.
		control.happyness = new GameObject("happiness").AddComponent<SpawnInLine>();
		control.happyness.spriteToRender = Art("heart");
		control.happyness.numToGen = 3;
		control.happyness.RTValue = 2;
		var pieces = new List<GameObject>();
		// Good0..2 and Bad0..2 sit under "Good" and "Bad" children of the control, all snapping to
		// the mouth and scored by ScoreOnSnap and FoodQuality.
		foreach (string group in new[] { "Good", "Bad" })
		{
			Transform parent = new GameObject(group).transform;
			parent.parent = control.transform;
			for (int i = 0; i < 3; i++)
			{
				GameBasics.SnapToSpot snap = Draggable(group + i, 0, 0);
				snap.transform.parent = parent;
				snap.spot = mouth;
				snap.GetComponent<GameBasics.DragWithMouse>().resetStartPosAfterEnable = true;
				snap.gameObject.AddComponent<ScoreOnSnap>();
				snap.gameObject.AddComponent<FoodQuality>();
				pieces.Add(snap.gameObject);
			}
		}
		// The first Step runs Start; the page start event then begins the round, shown after the
		// second Step as three active pieces.
		EngineHost.Step();
		Events.instance.Raise(new PageStartEvent());
		EngineHost.Step();
		// First active piece of the wanted quality; First throws if none is shown.
		Func<bool, GameObject> shown = good => pieces.First(p => p.activeSelf && p.GetComponent<FoodQuality>().good == good);
		Assert.Equal(3, pieces.Count(p => p.activeSelf));
		Assert.False(control.playAgainBtn.activeSelf);

		Drag(shown(false).transform, mouth);
		Assert.Equal(1, control.happyness.dispValue);
		Assert.True(anims["BadAnim"].isPlaying);
		Assert.True(anims["BadGroup"].isPlaying);
		// The eaten piece is replaced, so three pieces are still shown.
		Assert.Equal(3, pieces.Count(p => p.activeSelf));
		RunUntil(() => anims["IdleAnim"].isPlaying, 2);

		Drag(shown(true).transform, mouth);
		Assert.Equal(2, control.happyness.dispValue);
		Assert.True(anims["BellyRubAnim"].isPlaying);
		Assert.True(anims["GoodGroup"].isPlaying);
		Assert.False(control.playAgainBtn.activeSelf);
		RunUntil(() => !anims["BellyRubAnim"].isPlaying, 2);

		// The third point reaches numToGen: Win plays instead of Louse, the play-again button
		// shows and every piece is hidden.
		Drag(shown(true).transform, mouth);
		Assert.Equal(3, control.happyness.dispValue);
		Assert.True(anims["Win"].isPlaying);
		Assert.False(anims["Louse"].isPlaying);
		Assert.True(control.playAgainBtn.activeSelf);
		Assert.All(pieces, p => Assert.False(p.activeSelf));
		RunUntil(() => anims["SatisfiedAnim"].isPlaying, 2);
	}

	// ---- Feed the monster ----

	static string StateOf(FeedMonsterGame.OnSnapBehaviour food) { return food.state.State.GetType().Name; }

	[Fact]
	public void FeedTheMonsterCookedFoodIsEatenWinsAndRespawnsRawFoodIsRefused()
	{
		MainCamera();
		// One sausage with raw and cooked sprites, and two snap spots besides the plate: a pot and
		// a frying pan.
		var maker = new GameObject("Maker").AddComponent<FeedMonsterGame.FeedMonsterGameMaker>();
		maker.foodItemsToInit.Add(new FeedMonsterGame.SpriteSet { name = "sausage", rawSprite = Art("raw"), cookedSprite = Art("cooked") });
		maker.snapSpotsBesidesPlate.Add(new FeedMonsterGame.SnapSpotSet { name = "Pot", type = FeedMonsterGame.SnapAreaType.Pot });
		maker.snapSpotsBesidesPlate.Add(new FeedMonsterGame.SnapSpotSet { name = "Pan", type = FeedMonsterGame.SnapAreaType.FryingPan });
		FeedMonsterGame.FeedMonsterGameManager manager = null;
		FeedMonsterGame.Monster monster = null;
		// The designer lays out the kitchen, sizes the areas and gives the monster and the pots their animations;
		// the monster's eating animation makes the food disappear halfway.
		Build(() => maker.init = true, () =>
		{
			// Init has built the "FeedMonsterGame" object; manager and monster are captured so the
			// case can use them after Build.
			manager = GameObject.Find("FeedMonsterGame").GetComponent<FeedMonsterGame.FeedMonsterGameManager>();
			manager.foodRespawnTime = 1;
			manager.inPotZPositionTarget = new GameObject("in pot").transform;
			// Food placed in the pot is expected at this z of 2.
			manager.inPotZPositionTarget.position = new Vector3(0, 0, 2);
			monster = manager.GetComponentInChildren<FeedMonsterGame.Monster>();
			monster.transform.position = new Vector3(-5, 2, 0);
			monster.GetComponent<CircleCollider2D>().radius = 2;
			monster.WaitingSequence = Seq("waiting", 6);
			monster.SpazzAtSmellLoopSequence = Seq("spazzSmell", 6);
			monster.SpazzAtPlateSequence = Seq("spazzPlate", 6);
			monster.FrownAtSmellLoopSequence = Seq("frownSmell", 6);
			monster.FrownAtPlateSequence = Seq("frownPlate", 6);
			monster.EatingSequence = Seq("eating", 6);
			// A Disappear event at frame 3 of the 6-frame eating sequence makes the food disappear
			// halfway.
			var disappear = monster.EatingSequence.gameObject.AddComponent<RaiseGenericGameEventElement>();
			disappear.eventType = GameEventType.Disappear;
			monster.EatingSequence.AddElement(disappear, 3);
			// Three positions given to the snap areas in the order GetComponentsInChildren returns
			// them, each with a 1.5 radius.
			var spots = new[] { new Vector3(-5, -2, 0), new Vector3(0, 1, 0), new Vector3(4, 1, 0) };
			int i = 0;
			foreach (FeedMonsterGame.SnapArea area in manager.GetComponentsInChildren<FeedMonsterGame.SnapArea>())
			{
				area.transform.position = spots[i++];
				area.GetComponent<CircleCollider2D>().radius = 1.5f;
				area.introSequence = Seq(area.name + "In", 6);
				area.endingSequence = Seq(area.name + "Out", 6);
			}
			// The table position the food starts at and returns to.
			manager.transform.Find("FoodItems/sausage").position = new Vector3(4, -3, 0);
		});
		List<string> wins = Wins();
		var food = manager.transform.Find("FoodItems/sausage").GetComponent<FeedMonsterGame.OnSnapBehaviour>();
		SpriteRenderer raw = food.rawObject.GetComponent<SpriteRenderer>(), cooked = food.cookedObject.GetComponent<SpriteRenderer>();
		Transform pot = manager.transform.Find("SnapSpots/Pot");
		// Before any drag the food rests on the table, the monster waits and the cooked sprite is
		// fully transparent.
		Assert.Equal("SittingOnTableState", StateOf(food));
		Assert.True(monster.WaitingSequence.IsPlaying);
		Assert.Equal(0f, cooked.color.a);

		// Raw food held to the monster makes it frown; let go there, it goes back to rest on the table.
		Drag(food.transform.position, monster.transform.position);
		Assert.Equal("ReturningToSafePositionState", StateOf(food));
		Assert.True(monster.FrownAtSmellLoopSequence.IsPlaying);
		RunUntil(() => StateOf(food) == "SittingOnTableState", 3);
		Assert.Equal(new Vector3(4, -3, 0), food.transform.position);
		// Nothing reaches the plate on the way back.
		Assert.Null(manager.currentItemOnPlate);

		// In the pot the food starts cooking, the pot's intro plays and the food moves to z 2.
		Drag(food.transform, pot);
		Assert.Equal("PotCookingState", StateOf(food));
		Assert.True(pot.GetComponent<FeedMonsterGame.SnapArea>().introSequence.IsPlaying);
		Assert.Equal(2f, food.transform.position.z);
		RunUntil(() => food.IsWellCooked(), 5);
		// Once well cooked, the cooked sprite fades in fully and the raw one out, within 2 s.
		RunUntil(() => cooked.color.a >= 1f && raw.color.a <= 0f, 2);

		// Taking cooked food out of the pot plays its ending and brings it back to z 0; over the
		// monster it is eaten.
		Drag(food.transform.position, monster.transform.position);
		Assert.True(pot.GetComponent<FeedMonsterGame.SnapArea>().endingSequence.IsPlaying);
		Assert.Equal(0f, food.transform.position.z);
		RunUntil(() => monster.EatingSequence.IsPlaying, 1);
		Assert.Equal("BeingEatenState", StateOf(food));
		// Food being eaten cannot be picked up, and the win is reported at this point.
		Assert.False(food.selectable.enabled);
		Assert.Equal(new[] { "FeedMonsterGame" }, wins);

		// After the Disappear event the food waits at (-6, -3, 0), then comes back to the table
		// raw and selectable within 3 s.
		RunUntil(() => StateOf(food) == "WaitingToRespawnState", 1);
		Assert.Equal(new Vector3(-6, -3, 0), food.transform.position);
		RunUntil(() => StateOf(food) == "SittingOnTableState", 3);
		Assert.Equal(new Vector3(4, -3, 0), food.transform.position);
		Assert.False(food.IsWellCooked());
		Assert.Equal(1f, raw.color.a);
		Assert.True(food.selectable.enabled);
	}

	// ---- Feed Robin ----

	static BoxCollider2D Trigger(string name, Transform parent, float x, float y, float w, float h)
	{
		// A trigger box of size w by h at a world position, parented when parent is not null.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, 0);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		box.isTrigger = true;
		return box;
	}

	static FeedRobinGameItem Falling(string name)
	{
		// A falling item with a 0.6 by 0.6 box, registered with EngineHost under its name for the
		// game's item lists.
		GameObject go = new GameObject(name);
		go.AddComponent<SpriteRenderer>().sprite = Art(name);
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
		FeedRobinGameItem item = go.AddComponent<FeedRobinGameItem>();
		EngineHost.RegisterAsset(name, go);
		return item;
	}

	static SpawnInLine Counter(string name, int count)
	{
		// A SpawnInLine counter of count icons drawn with a sprite named after it.
		SpawnInLine line = new GameObject(name).AddComponent<SpawnInLine>();
		line.spriteToRender = Art(name);
		line.numToGen = count;
		return line;
	}

	/// <summary>Robin at the bottom with its mouth and head, food dropping from y = 6 between x = -3 and 3:
	/// carrots are vegetables, chocolate is a sweet, and a bomb.</summary>
	static FeedRobinGame Robin()
	{
		MainCamera();
		var game = new GameObject("FeedRobin").AddComponent<FeedRobinGame>();
		game.robin = new GameObject("robin");
		game.robin.transform.position = new Vector3(0, -3, 0);
		// Robin follows clicks at speed 30; the mouth trigger sits at y -3 below the head at y -2,
		// and the bottom trigger spans 30 units at y -6.
		game.moveRobin = game.robin.AddComponent<MoveWithClick>();
		game.moveRobin.speed = 30;
		game.robinMouth = Trigger("mouth", game.robin.transform, 0, -3, 1.2f, 0.6f);
		game.robinHead = Trigger("head", game.robin.transform, 0, -2, 2, 1);
		game.screenBottom = Trigger("bottom", null, 0, -6, 30, 1);
		game.veggieItemPrefabs = new List<FeedRobinGameItem> { Falling("carrot") };
		game.goodItemPrefabs = new List<FeedRobinGameItem> { Falling("chocolate") };
		game.badItemPrefabs = new List<FeedRobinGameItem> { Falling("bomb") };
		game.allItems = new List<FeedRobinGameItem>();
		foreach (string name in new[] { "gameOver", "eating", "openMouth", "disappointed", "eatHappy" })
			typeof(FeedRobinGame).GetField(name + "Sequence").SetValue(game, Seq(name, 6));
		game.idleElement = new GameObject("idle").AddComponent<Element>();
		game.AErRbin1 = new GameObject("robin1");
		game.AERobin2 = new GameObject("robin2");
		game.dropBoundsLeft = new GameObject("left").transform;
		game.dropBoundsLeft.position = new Vector3(-3, 6, 0);
		game.dropBoundsRight = new GameObject("right").transform;
		game.dropBoundsRight.position = new Vector3(3, 6, 0);
		// Two vegetables and two sweets to collect, and three lives.
		game.veggie = Counter("veggies", 2);
		game.choco = Counter("sweets", 2);
		game.lifes = Counter("lives", 3);
		game.replayBtn = new GameObject("replay");
		// RobinHero and Win are looked up by name after a win.
		Registered("RobinHero");
		Registered("Win");
		// One Step so the game starts before the case plays.
		EngineHost.Step();
		return game;
	}

	/// <summary>Holds the mouse at Robin's height under the lowest falling item, or four units beside it
	/// when Robin should miss it, frame by frame until done.</summary>
	static void PlayRobin(FeedRobinGame game, Func<FeedRobinGameItem, bool> catchIt, Func<bool> done, float maxSeconds)
	{
		// Each frame steers by the lowest item, the one with the smallest y, and keeps the mouse
		// pressed; with no item on screen it presses nothing.
		float end = Time.time + maxSeconds;
		while (!done() && Time.time < end)
		{
			FeedRobinGameItem item = UnityEngine.Object.FindObjectsOfType<FeedRobinGameItem>().OrderBy(i => i.transform.position.y).FirstOrDefault();
			if (item != null)
			{
				float x = item.transform.position.x;
				// To miss, the target moves 4 units toward the centre: an item at x = 2 aims at
				// -2, one at x = -1 at 3.
				if (!catchIt(item)) x += x > 0 ? -4 : 4;
				EngineHost.MouseDown(Screen(new Vector3(x, -3, 0)));
			}
			EngineHost.Step();
		}
		Assert.True(done());
	}

	[Fact]
	public void FeedRobinCatchingEnoughVegetablesWinsOnce()
	{
		FeedRobinGame game = Robin();
		Assert.True(game.AErRbin1.activeSelf);
		Assert.False(game.replayBtn.activeSelf);

		// Catches only items with isGoodFood set and dodges the rest until the replay button
		// shows.
		PlayRobin(game, item => item.isGoodFood, () => game.replayBtn.activeSelf, 20);
		Assert.False(game.eatingSequence.IsPlaying);
		Assert.False(game.gameOverSequence.IsPlaying);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<FeedRobinGameItem>());
		// The win leaves no items and no eating or game-over sequence, and robin2 is not shown
		// yet.
		Assert.False(game.AERobin2.activeSelf);

		// 4.1 s later robin2 is shown, RobinHero and Win play, and exactly one log line contains
		// the marker text, so the win is logged once.
		EngineHost.RunFor(4.1f);
		Assert.True(game.AERobin2.activeSelf);
		Assert.True(RegisterElement.Get("RobinHero").isPlaying);
		Assert.True(RegisterElement.Get("Win").isPlaying);
		Assert.Single(EngineHost.Log, l => l.Contains("IQIN"));
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<FeedRobinGameItem>());
	}

	[Fact]
	public void FeedRobinChocolateStunsRobinAndABombLoses()
	{
		FeedRobinGame game = Robin();
		// Catches only items with isBadFood set until Robin is stunned, which plays the eating
		// sequence.
		PlayRobin(game, item => item.isBadFood, () => game.moveRobin.stunned, 20);
		Assert.True(game.eatingSequence.IsPlaying);
		float x = game.robin.transform.position.x;
		// Clicks 5 units to the other side; a second later Robin has not moved, since a stunned
		// Robin ignores clicks.
		EngineHost.MouseDown(Screen(new Vector3(x > 0 ? -5 : 5, -3, 0)));
		EngineHost.RunFor(1);
		Assert.Equal(x, game.robin.transform.position.x);
		Assert.False(game.replayBtn.activeSelf);
		// The stun ends within a second, before bombs are played.
		RunUntil(() => !game.moveRobin.stunned, 1);

		// Catching a bomb ends the game: game over plays, the replay button shows, and robin2
		// stays hidden even after 4.1 s.
		PlayRobin(game, item => item.isBomb, () => game.replayBtn.activeSelf, 20);
		Assert.True(game.gameOverSequence.IsPlaying);
		Assert.False(game.AERobin2.activeSelf);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<FeedRobinGameItem>());
		EngineHost.RunFor(4.1f);
		Assert.False(game.AERobin2.activeSelf);
	}
}
