using System.Collections.Generic;
using System.Linq;
using GameBasics;
using UniRx;
using UnityEngine;
using Xunit;

public class MiscTests : EngineTest
{
	/// <summary>Counts the events of type T raised while the scene lives (the bus is not reset, so the holder unhooks).</summary>
	static List<T> Hear<T>() where T : GameEvent
	{
		List<T> heard = new List<T>();
		new GameObject("listener").AddComponent<Hearer>().Hook<T>(heard.Add);
		return heard;
	}

	class Hearer : MonoBehaviour
	{
		System.Action unhook;
		public void Hook<T>(System.Action<T> act) where T : GameEvent
		{
			Events.EventDelegate<T> d = e => act(e);
			Events.instance.AddListener(d);
			unhook = () => Events.instance.RemoveListener(d);
		}
		void OnDisable() { if (unhook != null) unhook(); }
	}

	// ---- Fire and bottles ----

	[Fact]
	public void FireAndBottles_CaughtWaterFillsBottlesAndABottleDraggedOntoEachFirePutsItOutTillTheGameFinishes()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		FireSpot[] fires = new FireSpot[2];
		Vector3[] firePlaces = { new Vector3(-5, 3, 0), new Vector3(5, 3, 0) };
		for (int i = 0; i < 2; i++)
		{
			GameObject fire = new GameObject("fire" + i);
			fire.SetActive(false);
			fires[i] = fire.AddComponent<FireSpot>();
			fires[i].flameBurnElement = Section("flame" + i, 0, 10);
			fires[i].flameBurnElement.loop = true;
			fires[i].firePutOutElement = Section("put out" + i, 10, 20);
			fires[i].fireTarget = new GameObject("target" + i).transform;
			fires[i].fireTarget.position = firePlaces[i];
			fire.SetActive(true);
		}
		GameObject arrayObject = new GameObject("fires");
		arrayObject.SetActive(false);
		FireArray fireArray = arrayObject.AddComponent<FireArray>();
		fireArray.fireSpots = fires;
		fireArray.AntsDanceElements = new[] { Seq("ants dance", 6) };
		fireArray.AntsRunElements = new[] { Section("ants run", 20, 30) };
		GameObject ashes = new GameObject("ashes");
		ashes.SetActive(false);
		fireArray.playOnVictory = new GameObject("victory").AddComponent<SwitchElement>();
		fireArray.playOnVictory.objectToEnable = ashes;
		arrayObject.SetActive(true);

		// The bottle as its prefab holds it: a draggable box.
		GameObject bottlePrefab = new GameObject("bottle");
		bottlePrefab.SetActive(false);
		bottlePrefab.AddComponent<BoxCollider2D>();
		bottlePrefab.AddComponent<DragWithMouse>();
		bottlePrefab.AddComponent<Bottle>();
		EngineHost.MakePrefab(bottlePrefab);
		GameObject managerObject = new GameObject("bottles");
		managerObject.transform.position = new Vector3(4, -3, 0);
		managerObject.SetActive(false);
		BottleManager manager = managerObject.AddComponent<BottleManager>();
		manager.bottlePrefab = bottlePrefab;
		manager.bottleAmount = 2;
		manager.bottleList = new List<Bottle>();
		manager.fireArray = fireArray;
		manager.bottleAnim = Seq("pour", 6);
		managerObject.SetActive(true);
		CreateBottlesOnPointScored refills = new GameObject("refills").AddComponent<CreateBottlesOnPointScored>();
		refills.bottleSequences = new[] { Seq("refill0", 6), Seq("refill1", 6) };
		// The catch button: the water pours until a catch stops it.
		GameObject buttonObject = new GameObject("catch button");
		buttonObject.transform.position = new Vector3(0, -4, 0);
		buttonObject.SetActive(false);
		buttonObject.AddComponent<BoxCollider2D>();
		CatchWaterOnButtonPress catcher = buttonObject.AddComponent<CatchWaterOnButtonPress>();
		catcher.button = buttonObject.AddComponent<tk2dUIItem>();
		catcher.catchAnimation = Section("catch", 0, 15);
		catcher.sequenceToStop = Seq("pouring", 600);
		catcher.dropDisableSequence = Seq("drop gone", 6);
		buttonObject.SetActive(true);
		List<GameFinishedEvent> finished = Hear<GameFinishedEvent>();
		List<PiecePlacedEvent> points = Hear<PiecePlacedEvent>();
		Events.instance.Raise(new PageStartEvent());
		EngineHost.Step();

		// Each catch of the pouring water fills a bottle; a press while the catch still plays is ignored.
		catcher.sequenceToStop.Play();
		EngineHost.ClickWorld(buttonObject.transform.position);
		Assert.True(catcher.catchAnimation.isPlaying);
		EngineHost.RunFor(0.2f);
		EngineHost.ClickWorld(buttonObject.transform.position);
		EngineHost.RunFor(0.15f);
		Assert.False(catcher.sequenceToStop.IsPlaying);
		Assert.True(catcher.dropDisableSequence.IsPlaying);
		Assert.Empty(points);
		EngineHost.RunFor(0.4f);
		Assert.Single(points);
		Assert.True(refills.bottleSequences[0].IsPlaying);
		EngineHost.ClickWorld(buttonObject.transform.position);
		EngineHost.RunFor(0.8f);
		Assert.Equal(2, points.Count);
		Assert.True(refills.bottleSequences[1].IsPlaying);
		points.Clear();

		// Two bottles in a row, eight units apart, left of the manager; both fires burn.
		Assert.Equal(2, manager.bottleList.Count);
		Bottle first = manager.bottleList[0], second = manager.bottleList[1];
		Assert.Equal(new Vector3(-4, -3, 0), second.transform.position);
		Assert.True(fires.All(f => f.flameBurnElement.isPlaying));

		// The second bottle dropped far from both fires glides back to its slot.
		Drag(second.transform.position, new Vector3(0, -1.5f, 0));
		Assert.False(fires.Any(f => f.extinguished));
		EngineHost.RunFor(2f);
		Assert.Equal(new Vector3(-4, -3, 0), second.transform.position);

		// Dropped on the left fire: it goes out, the bottle pours and is used up, and the other moves into the first slot.
		Drag(second.transform.position, new Vector3(-4.5f, 2.5f, 0));
		Assert.True(fires[0].extinguished);
		Assert.False(fires[0].flameBurnElement.isPlaying);
		Assert.True(fires[0].firePutOutElement.isPlaying);
		Assert.True(manager.bottleAnim.IsPlaying);
		Assert.True(fireArray.AntsDanceElements[0].IsPlaying);
		Assert.True(second == null);
		Assert.Empty(finished);
		EngineHost.RunFor(2.2f);
		Assert.Single(points);
		Assert.Equal(new Vector3(4, -3, 0), first.transform.position);

		// The last bottle on the last fire ends the game.
		Drag(first.transform.position, new Vector3(5, 3.5f, 0));
		Assert.True(fires[1].extinguished);
		Assert.Single(finished);
		Assert.True(fireArray.AntsRunElements[0].isPlaying);
		Assert.True(ashes.activeSelf);
		Assert.Empty(manager.bottleList);
		EngineHost.RunFor(2.2f);
		Assert.Equal(2, points.Count);
	}

	// ---- Memory cards ----

	/// <summary>A face-down card: its face sprite hidden, its back flips away to show the face animation.</summary>
	static MatchItem Card(string name, Vector3 position, bool faceWaits)
	{
		GameObject card = new GameObject(name);
		card.transform.position = position;
		card.SetActive(false);
		card.AddComponent<BoxCollider2D>();
		card.AddComponent<SpriteRenderer>().enabled = false;
		MatchItem item = card.AddComponent<MatchItem>();
		item.successSequence = Seq(name + " success", 6);
		GameObject face = new GameObject(name + " face");
		face.transform.SetParent(card.transform, false);
		ScaleOnSelect flip = card.AddComponent<ScaleOnSelect>();
		flip.animation = face;
		flip.animTime = 0.2f;
		if (faceWaits)
			card.AddComponent<EnableSpriteRendererWhenSelected>().timeToWaitOnSuccess = 0.5f;
		else
			card.AddComponent<DisableGameObjectOnSuccess>();
		return item;
	}

	[Fact]
	public void MemoryCards_PickingBothCardsOfEachPairClearsThemAndTheLastPairWins()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		// Pictures (type A) in the top row, words (type B) below; the first pair shows its face a while after a match.
		MatchItem[] pictures = { Card("sun", new Vector3(-3, 2, 0), true), Card("moon", new Vector3(3, 2, 0), false) };
		MatchItem[] words = { Card("SUN", new Vector3(-3, -2, 0), true), Card("MOON", new Vector3(3, -2, 0), false) };
		GameObject managerObject = new GameObject("matching");
		managerObject.SetActive(false);
		MatchingGameManager manager = managerObject.AddComponent<MatchingGameManager>();
		manager.useItemTypes = true;
		manager.deselectOnMistMatch = true;
		manager.animDelay = 0.5f;
		manager.sucessDelay = 0.3f;
		manager.totalPointsNeeded = 2;
		manager.waitingTimeAfterLastPoint = 1f;
		manager.majorVictorySequence = Seq("victory", 6);
		manager.selectSnd = Section("select", 0, 5);
		manager.mismatchSnd = Section("mismatch", 0, 5);
		manager.matchSnd = Section("match", 0, 5);
		for (int i = 0; i < 2; i++)
		{
			manager.matchPairs.Add(new MatchPair { itemA = pictures[i], itemB = words[i] });
			manager.cardTransforms.Add(words[i].transform);
		}
		foreach (MatchItem card in pictures.Concat(words)) card.gameObject.SetActive(true);
		managerObject.SetActive(true);
		List<string> wins = new List<string>();
		AnalyticsEvents.instance.gameWin.Subscribe(d => wins.Add((string)d["page name"])).AddTo(managerObject);
		EngineHost.Step();
		// The words swapped places or not, but still fill the bottom row.
		Assert.Equal(new[] { -3f, 3f }, words.Select(w => w.transform.position.x).OrderBy(x => x));
		System.Func<MatchItem, bool> faceShown = c => c.GetComponent<SpriteRenderer>().enabled;
		System.Func<MatchItem, float> faceWidth = c => c.transform.GetChild(0).localScale.x;

		// A picture flips over; picking the other picture changes the choice.
		EngineHost.ClickWorld(pictures[0].transform.position);
		Assert.True(faceShown(pictures[0]));
		Assert.True(manager.selectSnd.isPlaying);
		EngineHost.RunFor(0.5f);
		Assert.Equal(0f, pictures[0].transform.localScale.x);
		Assert.Equal(1f, faceWidth(pictures[0]));
		EngineHost.ClickWorld(pictures[1].transform.position);
		EngineHost.RunFor(0.5f);
		Assert.Equal(0f, pictures[1].transform.localScale.x);

		// The wrong word: both show a while, further clicks wait, then both turn back face down.
		EngineHost.ClickWorld(words[0].transform.position);
		Assert.True(manager.mismatchSnd.isPlaying);
		Assert.True(manager.animatingSuccess);
		EngineHost.ClickWorld(words[1].transform.position);
		Assert.False(faceShown(words[1]));
		EngineHost.RunFor(0.5f);
		Assert.False(manager.animatingSuccess);
		EngineHost.RunFor(1.2f);
		Assert.False(faceShown(words[0]));
		Assert.Equal(1f, words[0].transform.localScale.x);
		Assert.Equal(0f, faceWidth(words[0]));

		// The right pair: the word first this time. Both cards are matched and leave the table.
		EngineHost.ClickWorld(words[0].transform.position);
		EngineHost.ClickWorld(pictures[0].transform.position);
		Assert.True(manager.matchSnd.isPlaying);
		Assert.False(pictures[0].GetComponent<Collider2D>().enabled);
		EngineHost.RunFor(0.4f);
		Assert.True(pictures[0].successSequence.IsPlaying);
		Assert.True(words[0].gameObject.activeSelf);
		EngineHost.RunFor(0.3f);
		Assert.False(words[0].gameObject.activeSelf);
		Assert.Empty(wins);

		// The last pair: those cards go at once, and a second later the game is won.
		EngineHost.ClickWorld(pictures[1].transform.position);
		EngineHost.ClickWorld(words[1].transform.position);
		Assert.False(pictures[1].gameObject.activeSelf);
		Assert.False(words[1].gameObject.activeSelf);
		EngineHost.RunFor(0.9f);
		Assert.Empty(wins);
		EngineHost.RunFor(0.2f);
		Assert.Equal(new[] { "005a" }, wins);
		Assert.True(manager.majorVictorySequence.IsPlaying);
	}

	// ---- Pearls ----

	[Fact]
	public void Pearls_EachPearlDroppedOnTheStringSlidesToTheFarthestFreeSpotAndAFullStringFinishes()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		GameObject stringObject = new GameObject("string");
		stringObject.SetActive(false);
		PearlArray pearlArray = stringObject.AddComponent<PearlArray>();
		pearlArray.pearlSpots = new List<Transform>();
		for (int i = 0; i < 3; i++)
		{
			Transform spot = new GameObject("spot" + i).transform;
			spot.position = new Vector3(-3 + 3 * i, 2, 0);
			pearlArray.pearlSpots.Add(spot);
		}
		stringObject.SetActive(true);
		GameFinish finish = new GameObject("finish").AddComponent<GameFinish>();
		finish.piecesNeededToFinish = 3;
		finish.pageName = "pearls";
		List<GameFinishedEvent> finished = Hear<GameFinishedEvent>();
		List<PiecePlacedEvent> placed = Hear<PiecePlacedEvent>();
		Pearl[] pearls = new Pearl[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject pearl = new GameObject("pearl" + i);
			pearl.transform.position = new Vector3(-4.5f + 3 * i, -3, 0);
			pearl.SetActive(false);
			pearl.AddComponent<BoxCollider2D>();
			pearl.AddComponent<GameBasics.Selectable>();
			pearl.AddComponent<DragWithMouse>();
			SnapToSpot snap = pearl.AddComponent<SnapToSpot>();
			snap.spot = pearlArray.pearlSpots[0];
			snap.maxDistance = 1.5f;
			pearls[i] = pearl.AddComponent<Pearl>();
			pearl.AddComponent<AttachPearlOnSnap>().pearlArray = pearlArray;
			pearl.AddComponent<DisableDragWithMouseOnSnap>();
			pearl.SetActive(true);
		}
		EngineHost.Step();

		// Dropped short of the string's end, a pearl goes back.
		Drag(pearls[0].transform.position, new Vector3(-1, 0, 0));
		EngineHost.RunFor(2f);
		Assert.Equal(new Vector3(-4.5f, -3, 0), pearls[0].transform.position);
		Assert.Empty(placed);

		// Pearls threaded at the string's end slide along it, each stopping before the last one threaded.
		for (int i = 0; i < 3; i++)
		{
			Drag(pearls[i].transform.position, new Vector3(-2.5f, 2.5f, 0));
			EngineHost.RunFor(1f);
			Assert.Equal(pearlArray.pearlSpots[2 - i].position, pearls[i].transform.position);
			Assert.Same(pearls[i].gameObject, pearlArray.GetPearlPlaced(2 - i));
			Assert.Equal(i + 1, placed.Count);
		}
		Assert.Single(finished);

		// The string is full: a fourth pearl stays at its end and counts for nothing.
		Drag(pearls[3].transform.position, new Vector3(-3, 2, 0));
		EngineHost.RunFor(1f);
		Assert.Equal(pearlArray.pearlSpots[0].position, pearls[3].transform.position);
		Assert.Equal(3, placed.Count);
		Assert.Single(finished);
	}

	// ---- Water drop ----

	[Fact]
	public void WaterDrop_TheKingPoursADropAndTappingTheCatcherInTimeCatchesItTillTheGameFinishes()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		// The drop: its fall is judged at frame 10, against the catcher's frames 5 to 12.
		GameObject dropObject = new GameObject("drop");
		dropObject.SetActive(false);
		WaterDrop drop = dropObject.AddComponent<WaterDrop>();
		drop.waterElement = Section("falling water", 0, 20);
		drop.waterElement.gameObject.SetActive(false);
		drop.testFrame = 10;
		drop.frameStart = 5;
		drop.frameEnd = 12;
		drop.onLoseElement = Section("disappointed", 20, 30);
		drop.catcherElement = Section("catcher", 0, 15);
		GameObject catcherObject = drop.catcherElement.gameObject;
		catcherObject.transform.position = new Vector3(0, -3, 0);
		catcherObject.AddComponent<BoxCollider2D>();
		catcherObject.AddComponent<PlayElementOnClick>().element = drop.catcherElement;
		dropObject.SetActive(true);

		// The king tips his jug in two ways; each pours the drop at its frame.
		GameObject kingObject = new GameObject("king");
		kingObject.SetActive(false);
		PourWaterOnFrame pour = kingObject.AddComponent<PourWaterOnFrame>();
		pour.kingElementA = Section("king A", 0, 20);
		pour.kingElementB = Section("king B", 30, 50);
		pour.frameToPourA = 2;
		pour.frameToPourB = 40;
		pour.waterDropA = Seq("pour A", 6);
		pour.waterDropB = Seq("pour B", 6);
		foreach (Sequence s in new[] { pour.waterDropA, pour.waterDropB })
		{
			SendMessageElement message = s.gameObject.AddComponent<SendMessageElement>();
			message.messageTarget = dropObject;
			message.functionToCall = "Play";
			s.AddElement(message, 0);
		}
		kingObject.SetActive(true);
		GameFinish finish = new GameObject("finish").AddComponent<GameFinish>();
		finish.piecesNeededToFinish = 2;
		List<GameFinishedEvent> finished = Hear<GameFinishedEvent>();
		List<PiecePlacedEvent> caught = Hear<PiecePlacedEvent>();
		EngineHost.Step();

		// Nobody taps: the drop falls past the catcher, who is disappointed.
		pour.kingElementA.Play();
		RunUntil(() => drop.waterElement.isPlaying, 0.5f);
		Assert.True(pour.waterDropA.IsPlaying);
		EngineHost.RunFor(0.5f);
		Assert.True(drop.onLoseElement.isPlaying);
		Assert.Empty(caught);
		EngineHost.RunFor(0.5f);
		Assert.False(drop.waterElement.gameObject.activeSelf);

		// Each pour judged once: tapping the catcher soon after the drop starts catches it.
		Element[] kings = { pour.kingElementB, pour.kingElementA };
		for (int round = 0; round < 2; round++)
		{
			kings[round].Play();
			RunUntil(() => drop.waterElement.isPlaying, 2f);
			EngineHost.RunFor(0.1f);
			EngineHost.ClickWorld(catcherObject.transform.position);
			Assert.True(drop.catcherElement.isPlaying);
			EngineHost.RunFor(0.4f);
			Assert.Equal(round + 1, caught.Count);
			Assert.False(drop.waterElement.gameObject.activeSelf);
			EngineHost.RunFor(1f);
		}
		Assert.Single(finished);
	}

	// ---- Place in bucket ----

	static BoxCollider2D Volume(string name, Vector3 centre, Vector2 size, bool trigger)
	{
		GameObject go = new GameObject(name);
		go.transform.position = centre;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>Holds the mouse on a world point, moves it to another over half a second, and waits there.</summary>
	static void Hold(Vector3 from, Vector3 to, float wait)
	{
		EngineHost.MouseDown(Screen(from));
		EngineHost.Step();
		for (int i = 1; i <= 30; i++) { EngineHost.SetMousePosition(Screen(Vector3.Lerp(from, to, i / 30f))); EngineHost.Step(); }
		EngineHost.RunFor(wait);
	}

	[Fact]
	public void PlaceInBucket_AToyDroppedIntoTheBucketGoesInAndTakenOutComesBack()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		Volume("floor", new Vector3(0, -5, 0), new Vector2(20, 1), false);
		BoxCollider2D mouth = Volume("bucket mouth", new Vector3(3, -2, 0), new Vector2(2, 0.5f), true);
		BoxCollider2D inside = Volume("bucket", new Vector3(3, -2.5f, 0), new Vector2(3, 4), true);
		PlaceInBucket[] toys = new PlaceInBucket[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject toy = new GameObject("toy" + i);
			toy.transform.position = new Vector3(-4 + 2 * i, -4, 0);
			toy.SetActive(false);
			toy.AddComponent<BoxCollider2D>();
			toy.AddComponent<SpriteRenderer>();
			toy.AddComponent<Rigidbody2D>().drag = 4;
			toy.AddComponent<GameBasics.Selectable>();
			toy.AddComponent<DragRigidWithMouse>().followForce = 20;
			toys[i] = toy.AddComponent<PlaceInBucket>();
			toys[i].bucketEnterVolume = mouth;
			toys[i].bucketExitVolume = inside;
			toy.SetActive(true);
		}
		EngineHost.RunFor(0.5f);
		System.Func<PlaceInBucket, bool> inBucket = t => t.gameObject.layer == 9 && t.transform.position.z == -5.6f;
		System.Func<PlaceInBucket, bool> outside = t => t.gameObject.layer == 0 && t.transform.position.z == 0f;

		// Lifted over the bucket and let go: the toy falls in through the mouth and is drawn inside it.
		Hold(toys[0].transform.position, new Vector3(3, 1.5f, 0), 1f);
		Assert.True(outside(toys[0]));
		EngineHost.MouseUp();
		EngineHost.RunFor(3f);
		Assert.True(inBucket(toys[0]));
		Assert.InRange(toys[0].transform.position.x, 2f, 4f);
		Assert.InRange(toys[0].transform.position.y, -4.2f, -3.8f);

		// Carried down through the mouth and away without letting go: it never counts as in.
		Hold(toys[1].transform.position, new Vector3(3, -2, 0), 1f);
		Assert.True(outside(toys[1]));
		Hold(new Vector3(3, -2, 0), new Vector3(-3, 1.5f, 0), 1f);
		EngineHost.MouseUp();
		EngineHost.RunFor(3f);
		Assert.True(outside(toys[1]));
		Assert.InRange(toys[1].transform.position.x, -4f, -2f);

		// The first toy lifted out of the bucket is drawn in front of it no more.
		Hold(toys[0].transform.position, new Vector3(0, 1.5f, 0), 1f);
		Assert.True(outside(toys[0]));
		EngineHost.MouseUp();
		EngineHost.RunFor(3f);
		Assert.True(outside(toys[0]));

		// Switched off and on again (the page shown anew), a toy still drops into the bucket.
		toys[1].gameObject.SetActive(false);
		toys[1].gameObject.SetActive(true);
		Hold(toys[1].transform.position, new Vector3(3, 1.5f, 0), 1f);
		EngineHost.MouseUp();
		EngineHost.RunFor(3f);
		Assert.True(inBucket(toys[1]));
	}

	// ---- Walk to mouse ----

	[Fact]
	public void WalkToMouse_TheCharacterWalksToEachTapFacingItStopsAtAWallAndWinsAtTheGoal()
	{
		EngineHost.ThrowExceptions = true;
		MainCamera();
		Volume("wall", new Vector3(2, -2, 0), new Vector2(0.5f, 4), false);
		Volume("goal", new Vector3(1, 2, 0), new Vector2(1, 1), true);
		Transform victorySpot = new GameObject("victory spot").transform;
		victorySpot.position = new Vector3(1, 2.5f, 0);
		GameObject walkerObject = new GameObject("walker");
		walkerObject.transform.position = new Vector3(-5, -2, 0);
		walkerObject.SetActive(false);
		walkerObject.AddComponent<BoxCollider2D>();
		Rigidbody2D body = walkerObject.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		body.freezeRotation = true;
		Transform sprite = new GameObject("sprite").transform;
		sprite.SetParent(walkerObject.transform, false);
		sprite.localPosition = new Vector3(0, 0.5f, 0);
		WalkToMouse walker = walkerObject.AddComponent<WalkToMouse>();
		walker.walkAnimSequence = Seq("walk", 12);
		walker.walkAnimSequence.loop = true;
		walker.victoryElement = Section("cheer", 0, 59);
		walker.onVictoryMatchPosition = victorySpot;
		walker.invertScaleTransform = sprite;
		walker.invertScalePositionOffset = new Vector3(0.2f, 0, 0);
		walkerObject.SetActive(true);
		EngineHost.Step();
		Transform t = walkerObject.transform;

		// A tap to the right: the character walks there facing right (a step each physics step), and stops.
		EngineHost.ClickWorld(new Vector3(0, -2, 0));
		EngineHost.RunFor(0.5f);
		Assert.True(walker.walkAnimSequence.IsPlaying);
		Assert.InRange(t.position.x, -3.5f, -2.9f);
		Assert.Equal(1f, sprite.localScale.x);
		EngineHost.RunFor(1f);
		Assert.InRange(t.position.x, -0.1f, 0f);
		Assert.False(walker.walkAnimSequence.IsPlaying);

		// A tap to the left: the sprite turns round, shifted by the offset.
		EngineHost.ClickWorld(new Vector3(-3, -2, 0));
		EngineHost.RunFor(0.2f);
		Assert.Equal(-1f, sprite.localScale.x);
		Assert.Equal(new Vector3(0.2f, 0.5f, 0), sprite.localPosition);
		EngineHost.RunFor(1f);
		Assert.InRange(t.position.x, -3f, -2.9f);

		// A tap past the wall: it walks up to the wall and stays there.
		EngineHost.ClickWorld(new Vector3(6, -2, 0));
		EngineHost.RunFor(3f);
		Assert.Equal(1f, sprite.localScale.x);
		Assert.Equal(new Vector3(0, 0.5f, 0), sprite.localPosition);
		Assert.InRange(t.position.x, 1.1f, 1.3f);
		Assert.False(walker.victoryElement.isPlaying);

		// A tap on the goal: reaching it wins, the character takes its victory place and taps no longer move it.
		EngineHost.ClickWorld(new Vector3(1, 2, 0));
		EngineHost.RunFor(1.5f);
		Assert.True(walker.victoryElement.isPlaying);
		Assert.Equal(victorySpot.position, t.position);
		EngineHost.ClickWorld(new Vector3(-4, -3, 0));
		EngineHost.RunFor(1f);
		Assert.Equal(victorySpot.position, t.position);
	}

	// ---- Bubble grid ----

	/// <summary>Cells of the grid in the middle of a run of three alike, across or down.</summary>
	static List<Bubble> RunsOfThree(BubbleManager grid)
	{
		List<Bubble> found = new List<Bubble>();
		for (int x = 0; x < grid.cols; x++)
			for (int y = 0; y < grid.rows; y++)
			{
				Sprite s = grid.bubbles[x, y].Sprite;
				if (x > 0 && x < grid.cols - 1 && grid.bubbles[x - 1, y].Sprite == s && grid.bubbles[x + 1, y].Sprite == s) found.Add(grid.bubbles[x, y]);
				if (y > 0 && y < grid.rows - 1 && grid.bubbles[x, y - 1].Sprite == s && grid.bubbles[x, y + 1].Sprite == s) found.Add(grid.bubbles[x, y]);
			}
		return found;
	}

	[Fact]
	public void BubbleGrid_BubblesFallIntoTheGridThreeInARowPopAndTheGridRefillsTillNoneAreLeft()
	{
		EngineHost.ThrowExceptions = true;
		Random.InitState(18);
		GameObject prefab = new GameObject("bubble");
		prefab.SetActive(false);
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<Bubble>();
		EngineHost.MakePrefab(prefab);
		GameObject gridObject = new GameObject("bubbles");
		gridObject.transform.position = new Vector3(-3, 3, 0);
		gridObject.SetActive(false);
		BubbleManager grid = gridObject.AddComponent<BubbleManager>();
		grid.cols = 5;
		grid.rows = 4;
		grid.bubbleSpacing = 1.5f;
		grid.bubbleMoveSpeed = 8;
		grid.bubblePrefab.Add(prefab.transform);
		Sprite[] kinds = new Sprite[3];
		for (int i = 0; i < 3; i++)
		{
			kinds[i] = Art("kind" + i);
			grid.typeSprites.Add(kinds[i]);
		}
		gridObject.SetActive(true);
		EngineHost.Step();

		// Twenty bubbles from the pool, each falling from above its cell.
		Assert.Equal(20, gridObject.GetComponentsInChildren<Bubble>().Length);
		Assert.True(grid.bubbles[2, 3].moving);
		Assert.InRange(grid.bubbles[2, 3].transform.position.y - grid.SpacePosition(2, 3).y, 7.5f, 8f);
		// Every listed kind is dealt.
		Assert.Equal(3, grid.bubbles.Cast<Bubble>().Select(b => b.Sprite).Distinct().Count());
		// As the dealt grid lies, one run of three across the bottom row and none elsewhere.
		string[] layout = { "ABABA", "BABAB", "ABABA", "BCCCB" };
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 4; y++)
				grid.bubbles[x, y].Sprite = kinds[layout[y][x] - 'A'];
		Bubble[] run = { grid.bubbles[1, 3], grid.bubbles[2, 3], grid.bubbles[3, 3] };
		Bubble above = grid.bubbles[2, 2];

		// They land, and only the run pops: it shrinks away.
		RunUntil(() => run[0].popping, 2f);
		Assert.True(run.All(b => b.popping));
		Assert.Equal(3, grid.bubbles.Cast<Bubble>().Count(b => b.popping));
		Assert.Equal(grid.SpacePosition(2, 2), above.transform.position, new ToleranceComparer(0.1f));
		EngineHost.RunFor(0.5f);
		Assert.True(run[1].transform.localScale.x < 0.01f);

		// Once popped, the bubbles above drop a row, and the popped ones come back whole at the top with a new colour.
		EngineHost.RunFor(0.25f);
		Assert.Same(above, grid.bubbles[2, 3]);
		Assert.Same(run[1], grid.bubbles[2, 0]);
		Assert.Equal(Vector3.one, run[1].transform.localScale);
		Assert.True(run[1].transform.position.y > grid.SpacePosition(2, 0).y);

		// Played on until nothing moves: every bubble sits in its cell and no run of three is left.
		float calm = 0f;
		for (int f = 0; f < 60 * 30 && calm < 1f; f++)
		{
			EngineHost.Step();
			calm = grid.bubbles.Cast<Bubble>().Any(b => b.moving || b.popping) ? 0f : calm + Time.deltaTime;
		}
		Assert.True(calm >= 1f);
		Assert.Empty(RunsOfThree(grid));
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 4; y++)
				Assert.Equal(grid.SpacePosition(x, y), grid.bubbles[x, y].transform.position, new ToleranceComparer(0.1f));
		Assert.Equal(20, grid.bubbles.Cast<Bubble>().Distinct().Count());

		// A loose bubble rises from the sea bed, swaying, and bursts on the ceiling.
		GameObject ceiling = Volume("ceiling", new Vector3(0, -1, 0), new Vector2(10, 1), false).gameObject;
		ceiling.tag = "ceiling";
		GameObject loose = new GameObject("rising bubble");
		loose.transform.position = new Vector3(0, -3, 0);
		loose.AddComponent<CircleCollider2D>();
		loose.AddComponent<Rigidbody2D>().gravityScale = 0;
		loose.AddComponent<BubbleBehaviour>();
		float sway = 0f;
		for (int f = 0; f < 60 * 10 && loose != null; f++)
		{
			EngineHost.Step();
			if (loose != null) sway = Mathf.Max(sway, Mathf.Abs(loose.transform.position.x));
		}
		Assert.True(loose == null);
		Assert.True(sway > 0.05f);
	}

	// ---- Sprite swap button ----

	/// <summary>The object a button calls, as a scene sets it: it keeps the messages it gets.</summary>
	class Called : MonoBehaviour
	{
		public readonly List<string> heard = new List<string>();
		void Pressed(int param) { heard.Add("Pressed " + param); }
		void Released(int param) { heard.Add("Released " + param); }
	}

	[Fact]
	public void SpriteSwapBtn_ATouchBeganOnTheButtonPressesItAndOnlyThatFingerEndingReleasesIt()
	{
		MainCamera();
		Called target = new GameObject("target").AddComponent<Called>();
		SpriteSwapBtn button = new GameObject("button").AddComponent<SpriteSwapBtn>();
		button.transform.position = new Vector3(2, 1, 0);
		button.placeToCall = target.gameObject;
		button.funcTocall = "Pressed";
		button.param = 4;
		button.sendMouseUpEvent = true;
		button.funcOnUp = "Released";
		button.Down = Art("down");
		EngineHost.Step();
		Vector2 on = Screen(button.transform.position), off = Screen(new Vector3(-3, -3, 0));

		EngineHost.SetTouches(new Touch { fingerId = 1, position = off, phase = TouchPhase.Began }, new Touch { fingerId = 2, position = on, phase = TouchPhase.Began });
		EngineHost.Step();
		Assert.Equal(new[] { "Pressed 4" }, target.heard);
		Assert.Same(button.Down, button.GetComponent<SpriteRenderer>().sprite);
		EngineHost.SetTouches(new Touch { fingerId = 1, position = off, phase = TouchPhase.Ended });
		EngineHost.Step();
		Assert.Equal(new[] { "Pressed 4" }, target.heard);
		EngineHost.SetTouches(new Touch { fingerId = 2, position = on, phase = TouchPhase.Ended });
		EngineHost.Step();
		Assert.Equal(new[] { "Pressed 4", "Released 4" }, target.heard);

		// A button gone from the scene leaves the toggle group working for the others.
		SpriteSwapBtn toggle = new GameObject("toggle").AddComponent<SpriteSwapBtn>();
		toggle.useToggleGroup = true;
		toggle.indicator = new GameObject("indicator");
		EngineHost.Step();
		UnityEngine.Object.Destroy(button.gameObject);
		EngineHost.Step();
		SpriteSwapBtn.SetID(toggle.gameObject.GetInstanceID());
		Assert.True(toggle.indicator.activeSelf);
	}

	class ToleranceComparer : IEqualityComparer<Vector3>
	{
		readonly float tolerance;
		public ToleranceComparer(float tolerance) { this.tolerance = tolerance; }
		public bool Equals(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < tolerance; }
		public int GetHashCode(Vector3 v) { return 0; }
	}
}
