/*
 * Exercises the drag-and-snap mini games by building each game's objects in code, then simulating
 * mouse drags and clicks. The games covered are the puzzle and multi-puzzle, silhouette, photo
 * robot, broom, groom cow, dress-up, clothing strip and cooking. Each test steps the engine clock
 * and asserts on active flags, sequence play state, positions, and the win and placement events.
 * Most games go through Build with two actions: the first sets the game's own Init flag so it
 * creates its pieces, and the second adjusts what it created, as a scene designer would. Wins
 * gathers the page name from each analytics gameWin event, and listeners added to Events.instance
 * are removed before a test ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameBasics;
using UniRx;
using UnityEngine;
using Xunit;

public class DragAndSnapGamesTests : EngineTest
{


	/// <summary>
	/// This is the world position, the coordinates Drag and ClickWorld take.
	/// </summary>
	static Vector3 At(Transform t) { return t.position; }

	static List<string> Wins(GameObject owner)
	{
		var wins = new List<string>();
		// AddTo ties the subscription to owner, so it ends when owner is destroyed; the returned
		// list keeps filling as wins arrive.
		AnalyticsEvents.instance.gameWin.Subscribe(d => wins.Add((string)d["page name"])).AddTo(owner);
		return wins;
	}

	// ---- Puzzle and multi-puzzle ----

	/// <summary>A puzzle of the given pieces built by its maker; its pieces sit in a row 2.5 above the
	/// game and their spots 2.5 below.</summary>
	static PuzzleGame.PuzzleGameManager Puzzle(string name, params string[] pieces)
	{
		var puzzle = new GameObject(name).AddComponent<PuzzleGame.PuzzleGameManager>();
		puzzle.transform.position = new Vector3(-4, 2.5f, 0);
		foreach (string piece in pieces) puzzle.spritesToInit.Add(Art(piece));
		puzzle.victorySequence = Seq(name + "Victory", 6);
		puzzle.mismatchSequence = Seq(name + "Mismatch", 6);
		return puzzle;
	}

	[Fact]
	public void PuzzleEverySnappedPieceWinsAndMultiPuzzleRunsTheNextThenTheFinalVictory()
	{
		MainCamera();
		var first = Puzzle("first", "sun", "moon");
		var second = Puzzle("second", "tree", "house", "cloud");
		var multi = new GameObject("multi");
		// multi starts inactive, so MultiPuzzleManager starts only after the designer step has
		// hidden both puzzles.
		multi.SetActive(false);
		var manager = multi.AddComponent<multiPuzzle.MultiPuzzleManager>();
		manager.puzzleList.Add(first);
		manager.puzzleList.Add(second);
		manager.showNewPuzzle = Seq("showNewPuzzle", 6);
		manager.finalVictory = Seq("finalVictory", 6);
		// The later waits depend on these two delays: 0.6 s plus 0.5 s from the first win until
		// the second puzzle shows, and 1.1 s from the last win until finalVictory plays.
		manager.delayHide = 0.5f;
		manager.delayBetween = 1f;
		// The designer hides the puzzles: the multi-puzzle shows them one at a time.
		Build(() => { first.Init = true; second.Init = true; }, () =>
		{
			first.gameObject.SetActive(false);
			second.gameObject.SetActive(false);
			multi.SetActive(true);
		});
		var picture = new GameObject("picture").AddComponent<SpriteRenderer>();
		picture.gameObject.AddComponent<PuzzleGame.FadeOutSpriteOnGameFinished>();
		List<string> wins = Wins(multi);
		int finished = 0;
		// This counts GameFinishedEvent and is removed at the end of the test, so it doesn't
		// outlive it.
		Events.EventDelegate<GameFinishedEvent> onFinished = e => finished++;
		Events.instance.AddListener(onFinished);
		var victories = new List<int>();
		// victoryEvent carries the puzzle's GameObject instance ID, checked after the first win.
		first.victoryEvent.Subscribe(victories.Add);
		// One step starts the multi-puzzle: only the first puzzle is shown, and showNewPuzzle
		// plays.
		EngineHost.Step();
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.True(manager.showNewPuzzle.IsPlaying);

		PuzzleGame.MatchPair sun = first.matchPairs[0], moon = first.matchPairs[1];
		// A snapped piece hides, and one piece of two is not yet a win.
		Drag(At(sun.itemToSnap), At(sun.spotToSnapTo));
		Assert.False(sun.itemToSnap.gameObject.activeSelf);
		Assert.Empty(wins);
		Drag(At(moon.itemToSnap), At(moon.spotToSnapTo));
		// The win is reported under the page name "Puzzle", not the object name "first"; a single
		// GameFinishedEvent is raised too.
		Assert.Equal(new[] { "Puzzle" }, wins);
		Assert.Equal(1, finished);
		Assert.Equal(new[] { first.gameObject.GetInstanceID() }, victories);
		Assert.True(first.victorySequence.IsPlaying);
		// FadeOutSpriteOnGameFinished has taken the picture's alpha to zero within 0.6 s of the
		// finish.
		EngineHost.RunFor(0.6f);
		Assert.True(picture.color.a <= 0f);

		// The finished puzzle hides, and the next one shows.
		EngineHost.RunFor(0.5f);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);
		// A piece dropped on another piece's spot (out of reach of its own) is a mismatch and goes back.
		Transform tree = second.matchPairs[0].itemToSnap;
		Vector3 treeStart = At(tree);
		Drag(treeStart, At(second.matchPairs[2].spotToSnapTo));
		Assert.True(second.mismatchSequence.IsPlaying);
		// Two seconds after the mismatch, the piece is back exactly where it started.
		EngineHost.RunFor(2f);
		Assert.Equal(treeStart, At(tree));
		foreach (PuzzleGame.MatchPair pair in second.matchPairs)
			Drag(At(pair.itemToSnap), At(pair.spotToSnapTo));
		Assert.Equal(new[] { "Puzzle", "Puzzle" }, wins);
		// finalVictory waits for the second puzzle to hide before it plays.
		Assert.False(manager.finalVictory.IsPlaying);
		EngineHost.RunFor(1.1f);
		Assert.False(second.gameObject.activeSelf);
		Assert.True(manager.finalVictory.IsPlaying);
		Events.instance.RemoveListener(onFinished);
	}

	// ---- Silhouette ----

	/// <summary>A silhouette game of (piece, shape) pairs built by its maker: pieces in a row 2.5 above
	/// the game, the shapes they fill 2.5 below.</summary>
	static SilhouetteGame.SilhouetteGameManager Silhouette(bool replaceSprite, params string[] pieces)
	{
		var game = new GameObject("SilhouetteGame").AddComponent<SilhouetteGame.SilhouetteGameManager>();
		game.transform.position = new Vector3(-4, 2.5f, 0);
		game.replaceSprite = replaceSprite;
		foreach (string piece in pieces)
			game.spritePairsToInit.Add(new SilhouetteGame.SpritePair { spriteA = Art(piece), spriteB = Art(piece + "Shape") });
		game.matchSequence = Seq("match", 6);
		game.mismatchSequence = Seq("mismatch", 6);
		game.victorySequence = Seq("victory", 6);
		return game;
	}

	[Fact]
	public void SilhouetteEachPieceFillsItsShapeHidingTheOtherShapesOfItsTypeAndAllPairsWin()
	{
		MainCamera();
		var game = Silhouette(false, "capA", "capB", "shirt");
		// Both caps belong on the head and the shirt on the torso; entry i goes to the i-th piece.
		var types = new[] { SilhouetteGame.SpotTypePersion.PersonSpots.Head, SilhouetteGame.SpotTypePersion.PersonSpots.Head, SilhouetteGame.SpotTypePersion.PersonSpots.Torso };
		// The designer gives every piece its place on the person.
		Build(() => game.Init = true, () =>
		{
			for (int i = 0; i < 3; i++)
			{
				// Each piece gets its place on the person plus a link back to the game.
				var type = game.matchPairs[i].itemToSnap.gameObject.AddComponent<SilhouetteGame.SpotTypePersion>();
				type.spotType = types[i];
				type.manager = game;
			}
		});
		List<string> wins = Wins(game.gameObject);
		EngineHost.Step();
		Transform[] shapes = game.matchPairs.Select(p => p.spotToSnapTo).ToArray();
		Transform[] pieces = game.matchPairs.Select(p => p.itemToSnap).ToArray();

		// Placing capA hides the piece, shows its shape, hides the other Head shape (capB's) and
		// leaves the Torso shape alone.
		Drag(At(pieces[0]), At(shapes[0]));
		Assert.False(pieces[0].gameObject.activeSelf);
		Assert.True(shapes[0].gameObject.activeSelf);
		Assert.False(shapes[1].gameObject.activeSelf);
		Assert.True(shapes[2].gameObject.activeSelf);
		Assert.True(game.matchSequence.IsPlaying);

		// The other cap takes the head: the first cap's shape hides.
		Drag(At(pieces[1]), At(shapes[1]));
		Assert.False(shapes[0].gameObject.activeSelf);
		Assert.True(shapes[1].gameObject.activeSelf);
		Assert.Empty(wins);

		// The third pair completes the game: one win under the page name "SilhouetteGame", and the
		// victory sequence plays.
		Drag(At(pieces[2]), At(shapes[2]));
		Assert.True(shapes[2].gameObject.activeSelf);
		Assert.Equal(new[] { "SilhouetteGame" }, wins);
		Assert.True(game.victorySequence.IsPlaying);
	}

	[Fact]
	public void SilhouetteReturnSpotTakesAPieceBackAndAPointOffSoItMustBePlacedAgainToWin()
	{
		MainCamera();
		// With replaceSprite true, a filled shape shows the piece's own sprite, which the "star"
		// name check below relies on.
		var game = Silhouette(true, "star", "heart");
		// The designer keeps the taken shapes, and lets a filled shape be clicked to give its piece back.
		Build(() => game.Init = true, () =>
		{
			// One SpotToSnapTaken is shared by every piece's SnapToSpot and every ReturnSpot, so
			// all of them see the same taken state.
			SpotToSnapTaken taken = game.gameObject.AddComponent<SpotToSnapTaken>();
			foreach (SilhouetteGame.MatchPair pair in game.matchPairs)
			{
				pair.itemToSnap.GetComponent<SnapToSpot>().spotTaken = taken;
				pair.spotToSnapTo.gameObject.AddComponent<BoxCollider2D>().enabled = false;
				ReturnSpot back = pair.spotToSnapTo.gameObject.AddComponent<ReturnSpot>();
				back.taken = taken;
				back.manager = game;
			}
		});
		List<string> wins = Wins(game.gameObject);
		EngineHost.Step();
		Transform star = game.matchPairs[0].itemToSnap, starShape = game.matchPairs[0].spotToSnapTo;
		Transform heart = game.matchPairs[1].itemToSnap, heartShape = game.matchPairs[1].spotToSnapTo;
		Vector3 starStart = At(star);

		Drag(starStart, At(starShape));
		Assert.False(star.gameObject.activeSelf);
		Assert.Equal("star", starShape.GetComponent<SpriteRenderer>().sprite.name);

		// Clicking the filled shape gives the star back, turns off the shape's renderer and plays
		// the mismatch sequence; three seconds later the star is home.
		EngineHost.ClickWorld(At(starShape));
		Assert.True(star.gameObject.activeSelf);
		Assert.False(starShape.GetComponent<SpriteRenderer>().enabled);
		Assert.True(game.mismatchSequence.IsPlaying);
		EngineHost.RunFor(3f);
		Assert.Equal(starStart, At(star));

		// The point taken off means the heart alone doesn't finish the game.
		Drag(At(heart), At(heartShape));
		Assert.Empty(wins);
		Drag(At(star), At(starShape));
		Assert.True(starShape.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(new[] { "SilhouetteGame" }, wins);
	}

	// ---- Photo robot ----

	[Fact]
	public void PhotoRobotCardsDraggedOntoTheFaceAttachTheirPartsOnePerType()
	{
		MainCamera();
		var manager = new GameObject("PhotoRobot").AddComponent<PhotoRobotGame.PhotoRobotManager>();
		manager.placementSoundSequence = Seq("placement", 6);
		// Two Eyes cards and one Mouth card let the test check replacement within a type and
		// coexistence across types.
		var kinds = new[] { PhotoRobotGame.CardType.Eyes, PhotoRobotGame.CardType.Eyes, PhotoRobotGame.CardType.Mouth };
		string[] names = { "roundEyes", "starEyes", "smile" };
		for (int i = 0; i < 3; i++)
		{
			GameObject card = new GameObject(names[i]);
			// The cards sit at x -4, 0 and 4 on y 3; card 0's home (-4, 3, 0) is checked once it
			// returns.
			card.transform.position = new Vector3(-4 + 4 * i, 3, 0);
			card.AddComponent<SpriteRenderer>().sprite = Art(names[i]);
			GameObject part = new GameObject(names[i] + "OnFace");
			// The on-face part starts hidden; attaching its card shows it.
			part.SetActive(false);
			manager.cardPairs.Add(new PhotoRobotGame.CardPair { type = kinds[i], Card = card, AttachedAnim = part, attachedSequence = Seq(names[i] + "Anim", 6), attachSoundSequence = Seq(names[i] + "Sound", 6) });
		}
		// The designer puts the face below the cards.
		Build(() => manager.init = true, () => manager.snapTarget.position = new Vector3(0, -2, 0));
		EngineHost.Step();
		List<PhotoRobotGame.CardPair> cards = manager.cardPairs;
		Vector3 face = At(manager.snapTarget);

		Drag(At(cards[0].Card.transform), face);
		Assert.True(cards[0].AttachedAnim.activeSelf);
		Assert.True(cards[0].attachSoundSequence.IsPlaying);
		Assert.True(manager.placementSoundSequence.IsPlaying);
		// The card itself goes back to the deck.
		EngineHost.RunFor(3f);
		Assert.Equal(new Vector3(-4, 3, 0), cards[0].Card.transform.position);

		// Another card of the same type replaces the first; a card of another type joins them.
		Drag(At(cards[1].Card.transform), face);
		Assert.False(cards[0].AttachedAnim.activeSelf);
		// The replaced card's attachedSequence is left inert, while the Mouth card's sequence,
		// which stays attached, is not.
		Assert.True(cards[0].attachedSequence.Inert);
		Assert.True(cards[1].AttachedAnim.activeSelf);
		Drag(At(cards[2].Card.transform), face);
		Assert.True(cards[1].AttachedAnim.activeSelf);
		Assert.True(cards[2].AttachedAnim.activeSelf);
		Assert.False(cards[2].attachedSequence.Inert);
	}

	// ---- Broom ----

	[Fact]
	public void BroomDraggedOntoEachSpotSweepsItWithTheDragOffThenReturnsAndTheSweptSpotsFinishTheGame()
	{
		MainCamera();
		Vector3 home = new Vector3(-4, 2, 0);
		GameObject broom = new GameObject("broom");
		broom.transform.position = home;
		// The draggable, snapping broom is built from a collider, Selectable, DragWithMouse and
		// SnapToSpot.
		broom.AddComponent<BoxCollider2D>();
		broom.AddComponent<Selectable>();
		DragWithMouse drag = broom.AddComponent<DragWithMouse>();
		SnapToSpot snap = broom.AddComponent<SnapToSpot>();
		snap.spot = new GameObject("dirt").transform;
		snap.spot.position = new Vector3(2, -2, 0);
		Transform moreDirt = new GameObject("more dirt").transform;
		moreDirt.position = new Vector3(-2, -3, 0);
		// otherRightSpots adds a second valid target, so the same broom can be placed twice.
		snap.otherRightSpots.Add(moreDirt);
		// Each drag ends exactly on a spot, well within this distance of 1.
		snap.maxDistance = 1f;
		var sweeper = broom.AddComponent<BroomGame.OnSnapBehaviour>();
		// The test's later waits (1 s, then 2.5 s) straddle the end of this sweep.
		sweeper.sequenceToPlayOnSnap = Seq("sweep", 12);
		GameFinish finish = new GameObject("game").AddComponent<GameFinish>();
		// Two placements finish the game, one per dirt spot; the win arrives with the second
		// PiecePlacedEvent.
		finish.piecesNeededToFinish = 2;
		finish.pageName = "Broom";
		List<string> wins = Wins(finish.gameObject);
		int placed = 0;
		Events.EventDelegate<PiecePlacedEvent> onPlaced = e => placed++;
		Events.instance.AddListener(onPlaced);
		EngineHost.Step();

		Drag(home, At(snap.spot));
		Assert.True(sweeper.sequenceToPlayOnSnap.IsPlaying);
		// Snapping turns DragWithMouse off for the length of the sweep.
		Assert.False(drag.enabled);
		// While the sweep plays, dragging the broom doesn't move it, and letting go of it there sweeps on.
		EngineHost.RunFor(1f);
		Vector3 sweeping = broom.transform.position;
		Drag(At(snap.spot), new Vector3(4, 3, 0));
		Assert.Equal(sweeping, broom.transform.position);
		Assert.False(drag.enabled);
		Assert.True(sweeper.sequenceToPlayOnSnap.IsPlaying);
		// The placement is reported only when the sweep ends, not when the broom snaps.
		Assert.Equal(0, placed);

		// The sweep (two seconds) ends: the broom goes home, reports the spot done, and can be dragged again.
		EngineHost.RunFor(2.5f);
		Assert.Equal(home, broom.transform.position);
		Assert.Equal(1, placed);
		Assert.True(drag.enabled);
		Assert.Empty(wins);

		Drag(home, At(moreDirt));
		Assert.True(sweeper.sequenceToPlayOnSnap.IsPlaying);
		EngineHost.RunFor(3f);
		Assert.Equal(home, broom.transform.position);
		Assert.Equal(2, placed);
		Assert.Equal(new[] { "Broom" }, wins);
		Events.instance.RemoveListener(onPlaced);
	}

	// ---- Groom cow ----

	/// <summary>A bottle or particle animation on the groom cow page: counts its plays.</summary>
	class Counted : Element
	{
		/// <summary>
		/// Play only counts, so the test can check how often each bottle, particle and the bottle
		/// sound was played.
		/// </summary>
		public int plays;
		public override void Play() { plays++; }
	}

	static List<Counted> Anims(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<Counted>()).ToList();
	}

	[Fact]
	public void GroomCowSixToolsOnTheTwoCowsPlayTheirSequencesFillTheBottlesAndWin()
	{
		MainCamera();
		GameObject root = new GameObject("GroomCow");
		root.tag = "GameRoot";
		var manager = root.AddComponent<groomCow.GroomCowManager>();
		string[] tools = { "hay", "brush", "pail", "comb", "sponge", "bell" };
		foreach (string tool in tools)
			manager.cowA.Add(new groomCow.SpriteSequencePair { dragItem = Art(tool), sequenceToPlay = Seq(tool + "A", 6), sequenceToPlayForB = Seq(tool + "B", 6) });
		manager.maxDistanceToInit = 2f;
		// Four bottles and four particle animations, the counts checked at the end.
		List<Counted> bottles = Anims("bottle", 4), particles = Anims("particle", 4);
		manager.bottleAnims.AddRange(bottles.Cast<Element>());
		manager.particleAnims.AddRange(particles.Cast<Element>());
		manager.bottleSFX = new GameObject("bottleSFX").AddComponent<Counted>();
		manager.bucketsToEnable = new GameObject("buckets");
		manager.bucketsToEnable.SetActive(false);
		manager.victorySequence = Seq("victory", 6);
		Transform cowA = null, cowB = null;
		// The builder runs on the maker's Start; the designer then places the cows and the row of tools.
		Build(() => { }, () =>
		{
			// The maker created snapTargets/cowA, snapTargets/cowB and dragItems under root; the
			// designer step moves them.
			cowA = root.transform.Find("snapTargets/cowA");
			cowB = root.transform.Find("snapTargets/cowB");
			cowA.position = new Vector3(-4, -3, 0);
			cowB.position = new Vector3(4, -3, 0);
			Transform row = root.transform.Find("dragItems");
			row.position = new Vector3(-5, 3.5f, 0);
			row.localScale = new Vector3(0.5f, 0.5f, 1);
		});
		List<string> wins = Wins(root);
		EngineHost.Step();
		// Tools are found by name under dragItems, in the order of tools.
		Transform[] items = tools.Select(t => root.transform.Find("dragItems/" + t)).ToArray();
		// The maker asks the engine for no component that is not one.
		Assert.DoesNotContain("Error: AddComponent asking for invalid type", EngineHost.Log);
		Sequence[] onA = manager.cowA.Select(p => p.sequenceToPlay).ToArray(), onB = manager.cowA.Select(p => p.sequenceToPlayForB).ToArray();

		Drag(At(items[0]), At(cowA));
		Assert.True(onA[0].IsPlaying);
		Assert.False(items[0].gameObject.activeSelf);
		// Cow A is busy: the next tool is refused and goes back; cow B takes it.
		Vector3 brushHome = At(items[1]);
		// Cow A is still playing hay's sequence, so this drop is refused.
		Drag(brushHome, At(cowA));
		Assert.False(onA[1].IsPlaying);
		Assert.True(items[1].gameObject.activeSelf);
		EngineHost.RunFor(2f);
		Assert.Equal(brushHome, At(items[1]));
		Drag(brushHome, At(cowB));
		Assert.True(onB[1].IsPlaying);
		// A tool's action follows its sequence: the second match fills the first bottle.
		Assert.Equal(0, bottles[0].plays);
		EngineHost.RunFor(1.2f);
		Assert.Equal(1, bottles[0].plays);

		// Tools 2 to 5 alternate: even indexes go to cow A and odd ones to cow B, each followed by
		// 1.2 s so its action runs before the next drop.
		for (int i = 2; i < 6; i++)
		{
			Drag(At(items[i]), At(i % 2 == 0 ? cowA : cowB));
			Assert.True((i % 2 == 0 ? onA : onB)[i].IsPlaying);
			// i >= 3 first holds for the fourth tool, and from that drop on the buckets are
			// expected to show.
			Assert.Equal(i >= 3, manager.bucketsToEnable.activeSelf);
			EngineHost.RunFor(1.2f);
		}
		// Six matches play each of the four bottles once and the bottle sound four times.
		Assert.Equal(new[] { 1, 1, 1, 1 }, bottles.Select(b => b.plays));
		Assert.Equal(4, manager.bottleSFX.GetComponent<Counted>().plays);
		Assert.True(manager.victorySequence.IsPlaying);
		// The win is reported under the page name "008", not the object name "GroomCow".
		Assert.Equal(new[] { "008" }, wins);
		EngineHost.RunFor(1f);
		// A second later the particle animations have played 4, 3, 2 and 1 times.
		Assert.Equal(new[] { 4, 3, 2, 1 }, particles.Select(p => p.plays));
	}

	// ---- Dress-up ----

	[Fact]
	public void DressupClothesDraggedOntoTheFigureAreWornAndAPieceOfTheSameKindTakesTheOtherOff()
	{
		MainCamera();
		var game = new GameObject("Dressup").AddComponent<dressup.DressupGameManager>();
		game.spritePairsToInit.Add(new dressup.SpritePair { spriteA = Art("redHat"), spriteB = Art("redHatOn") });
		game.spritePairsToInit.Add(new dressup.SpritePair { spriteA = Art("strawHat"), spriteB = Art("strawHatOn") });
		game.spritePairsToInit.Add(new dressup.SpritePair { spriteA = Art("shirt"), spriteB = Art("shirtOn") });
		game.matchSequence = Seq("match", 6);
		game.victorySequence = Seq("victory", 6);
		// The designer lines up the clothes at the top, sets each one's kind and puts the worn pieces, hidden, on the figure.
		Build(() => game.Init = true, () =>
		{
			game.transform.Find("dragItems").position = new Vector3(-4, 3, 0);
			foreach (dressup.MatchPair pair in game.matchPairs)
			{
				// The shirt's worn piece goes lower, at y -3.5, and the hats' worn pieces at the
				// origin; all of them start hidden.
				pair.spotToSnapTo.position = pair.itemToSnap.name == "shirt" ? new Vector3(0, -3.5f, 0) : Vector3.zero;
				pair.spotToSnapTo.gameObject.SetActive(false);
				var snap = pair.itemToSnap.GetComponent<dressup.OnSnapBehaviour>();
				// The kind decides replacement: both hats share Hat, and the shirt is Top.
				snap.clothingType = pair.itemToSnap.name == "shirt" ? dressup.ClothType.Top : dressup.ClothType.Hat;
				snap.myGender = dressup.Gender.Girl;
			}
		});
		int victories = 0;
		// AddTo ends this counter's subscription with the game's object.
		game.victory.Subscribe(u => victories++).AddTo(game.gameObject);
		EngineHost.Step();
		Transform[] clothes = game.matchPairs.Select(p => p.itemToSnap).ToArray();
		Transform[] worn = game.matchPairs.Select(p => p.spotToSnapTo).ToArray();
		Vector3 redHatHome = At(clothes[0]);

		Drag(redHatHome, At(worn[0]));
		Assert.False(clothes[0].gameObject.activeSelf);
		Assert.True(worn[0].gameObject.activeSelf);
		Assert.True(game.matchSequence.IsPlaying);

		// The straw hat goes on the head: the red hat comes off and goes back to its place.
		Drag(At(clothes[1]), At(worn[1]));
		Assert.True(worn[1].gameObject.activeSelf);
		Assert.False(worn[0].gameObject.activeSelf);
		Assert.True(clothes[0].gameObject.activeSelf);
		EngineHost.RunFor(3f);
		// After three seconds the red hat is back home, and there is no victory yet.
		Assert.Equal(redHatHome, At(clothes[0]));
		Assert.Equal(0, victories);

		// A shirt is another kind: the straw hat stays on.
		Drag(At(clothes[2]), At(worn[2]));
		Assert.True(worn[2].gameObject.activeSelf);
		Assert.True(worn[1].gameObject.activeSelf);
		Assert.False(clothes[1].gameObject.activeSelf);
		// A victory is counted once the straw hat and shirt are worn, even though the red hat was
		// taken off.
		Assert.Equal(1, victories);
		Assert.True(game.victorySequence.IsPlaying);
	}

	[Fact]
	public void DressupClothingItemPulledFromTheStripShowsItsWornSpriteAndSendsThePlacedOneOfItsTypeBack()
	{
		MainCamera();
		GameObject figure = new GameObject("figure");
		Transform head = new GameObject("head").transform, body = new GameObject("body").transform;
		head.SetParent(figure.transform);
		body.SetParent(figure.transform);
		head.position = new Vector3(-2, -1, 0);
		body.position = new Vector3(2, -2, 0);
		GameObject strip = new GameObject("strip");
		// The strip stays inactive while the items are built, and is activated once all three
		// ScrollItems are in scrollItems.
		strip.SetActive(false);
		strip.transform.position = new Vector3(0, 3, 0);
		ScrollBar bar = strip.AddComponent<ScrollBar>();
		bar.minBarLength = 6f;
		string[] names = { "redHat", "strawHat", "shirt" };
		var kinds = new[] { ClothingType.Hat, ClothingType.Hat, ClothingType.Top };
		var items = new List<ClothingItem>();
		for (int i = 0; i < 3; i++)
		{
			GameObject piece = new GameObject(names[i]);
			piece.transform.SetParent(strip.transform);
			// The items sit 2 apart, at local x -2, 0 and 2, in the strip at (0, 3).
			piece.transform.localPosition = new Vector3(-2 + 2 * i, 0, 0);
			piece.AddComponent<SpriteRenderer>().sprite = Art(names[i]);
			piece.AddComponent<BoxCollider2D>();
			piece.AddComponent<Selectable>();
			// Hats snap to the head and the shirt to the body.
			piece.AddComponent<SnapToSpot>().spot = kinds[i] == ClothingType.Hat ? head : body;
			bar.scrollItems.Add(piece.AddComponent<ScrollItem>());
			ClothingItem item = piece.AddComponent<ClothingItem>();
			item.clothingType = kinds[i];
			GameObject wornPart = new GameObject(names[i] + "On");
			wornPart.transform.SetParent(kinds[i] == ClothingType.Hat ? head : body);
			// The worn sprite is a separate child of the head or body; placing the item turns it
			// on.
			item.replaceWithSprites = new[] { wornPart.AddComponent<SpriteRenderer>() };
			items.Add(item);
		}
		strip.SetActive(true);
		EngineHost.Step();
		Func<int, GameObject> wornOn = i => items[i].replaceWithSprites[0].gameObject;
		Func<int, float> alpha = i => items[i].GetComponent<SpriteRenderer>().color.a;
		Assert.False(wornOn(0).activeSelf);

		// Placing the red hat shows its worn sprite, makes the strip item fully transparent and
		// takes its ScrollItem out of scrollItems.
		EngineTest.Drag(At(items[0].transform), At(head), 20);
		Assert.True(wornOn(0).activeSelf);
		Assert.Equal(0f, alpha(0));
		Assert.DoesNotContain(items[0].GetComponent<ScrollItem>(), bar.scrollItems);

		// The straw hat goes on: the red hat shows again and goes back into the strip.
		EngineTest.Drag(At(items[1].transform), At(head), 20);
		Assert.True(wornOn(1).activeSelf);
		Assert.False(wornOn(0).activeSelf);
		// The replaced red hat is opaque again, and after three seconds it is back in scrollItems
		// and attached.
		Assert.Equal(1f, alpha(0));
		EngineHost.RunFor(3f);
		Assert.Contains(items[0].GetComponent<ScrollItem>(), bar.scrollItems);
		Assert.Equal(ScrollItem.AttachedMode.attached, items[0].GetComponent<ScrollItem>().GetAttachedMode());

		// The shirt is another kind: the straw hat stays on.
		EngineTest.Drag(At(items[2].transform), At(body), 20);
		Assert.True(wornOn(2).activeSelf);
		Assert.True(wornOn(1).activeSelf);
		Assert.Equal(0f, alpha(1));
	}

	// ---- Cooking ----

	[Fact]
	public void CookingRightIngredientsFillTheDishSilhouettesAndEachFullDishWinsAWrongOneFails()
	{
		MainCamera();
		var cook = new GameObject("Cooking").AddComponent<CookingGame.CookingGameManager>();
		Sprite carrot = Art("carrot"), onion = Art("onion"), tomato = Art("tomato");
		// The carrot is in both dishes, so after the soup it has to return to the pantry for the
		// salad.
		cook.spriteSetsToInit.Add(new CookingGame.SpriteSet { dishSprite = Art("soup"), ingredientSprites = { carrot, onion } });
		cook.spriteSetsToInit.Add(new CookingGame.SpriteSet { dishSprite = Art("salad"), ingredientSprites = { tomato, carrot } });
		// The sock belongs to no dish, so dropping it is a mismatch.
		cook.otherSpritesToInit.Add(Art("sock"));
		cook.maxDistanceToInit = 3f;
		cook.startOfDishSequence = Seq("startOfDish", 6);
		cook.matchSequence = Seq("match", 3);
		cook.mismatchSequence = Seq("mismatch", 3);
		cook.victorySequence = Seq("victory", 6);
		cook.finalVictorySequence = Seq("finalVictory", 6);
		cook.useFinalVictory = true;
		// The test's waits are sized against these times: 0.6 s clears matching (0.5), 2 s clears
		// failing (0.5) and 1.1 s clears victory (1).
		cook.matchingStateTime = 0.5f;
		cook.failingStateTime = 0.5f;
		cook.victoryStateTime = 1f;
		// One pot per dish, in dish order; the test expects only the current dish's pot to be
		// active.
		GameObject[] pots = { new GameObject("soup pot"), new GameObject("salad bowl") };
		cook.pots = pots.Select(p => p.transform).ToArray();
		// The designer lays out the pantry, the pot and the thought bubble with its row of ingredients.
		Build(() => cook.Init = true, () =>
		{
			Transform pantry = cook.transform.Find("dragItems");
			pantry.position = new Vector3(-6, 3.5f, 0);
			pantry.localScale = new Vector3(0.5f, 0.5f, 1);
			cook.targetSpot.position = new Vector3(3, -3, 0);
			cook.showOffSpot.position = new Vector3(0, -1, 0);
			cook.thoughtBubble.position = new Vector3(3, 1, 0);
			// The game adds one slot per ingredient beside firstIngredient under
			// ingredientsContainer; the slots are read further down.
			cook.ingredientsThoughtBubble = new GameObject("ingredientsThoughtBubble").transform;
			cook.ingredientsThoughtBubble.SetParent(cook.thoughtBubble, false);
			cook.ingredientsContainer = new GameObject("ingredients").transform;
			cook.ingredientsContainer.SetParent(cook.thoughtBubble, false);
			cook.firstIngredient = new GameObject("ingredient").AddComponent<SpriteRenderer>();
			cook.firstIngredient.transform.SetParent(cook.ingredientsContainer, false);
			cook.scrollBar = new GameObject("scrollBar").AddComponent<ScrollBar>().transform;
		});
		List<string> wins = Wins(cook.gameObject);
		EngineHost.Step();
		Func<string, Transform> item = name => cook.transform.Find("dragItems/" + name);
		// The slots are every renderer under the container, inactive ones included, except
		// firstIngredient; for the soup they are carrot, then onion.
		List<SpriteRenderer> slots = cook.ingredientsContainer.GetComponentsInChildren<SpriteRenderer>(true).Where(r => r != cook.firstIngredient).ToList();
		Func<int, Color> slot = i => slots[i].color;
		Vector3 pot = At(cook.targetSpot);

		// The soup's intro shows its first ingredient as a black silhouette.
		Assert.Equal(CookingGame.CookingGameState.IntroToDish, cook.state);
		Assert.Equal("soup", cook.dishPreviewerRenderer.sprite.name);
		Assert.Equal(new[] { "carrot", "onion" }, slots.Select(r => r.sprite.name));
		// The next ingredient needed shows as opaque black, and the later ones are invisible, with
		// alpha 0.
		Assert.Equal(new Color(0, 0, 0, 1), slot(0));
		Assert.Equal(0f, slot(1).a);
		Assert.True(pots[0].activeSelf);
		// The intro ends within 1.2 s and the state becomes Cooking.
		EngineHost.RunFor(1.2f);
		Assert.Equal(CookingGame.CookingGameState.Cooking, cook.state);

		// The onion isn't the silhouette shown, and the sock is in no dish: both fail and go back.
		foreach (string wrong in new[] { "onion", "sock" })
		{
			Vector3 home = At(item(wrong));
			Drag(home, pot);
			Assert.Equal(CookingGame.CookingGameState.Failing, cook.state);
			Assert.True(cook.mismatchSequence.IsPlaying);
			EngineHost.RunFor(2f);
			Assert.Equal(CookingGame.CookingGameState.Cooking, cook.state);
			Assert.Equal(home, At(item(wrong)));
		}
		Assert.Equal(new Color(0, 0, 0, 1), slot(0));

		Drag(At(item("carrot")), pot);
		Assert.Equal(CookingGame.CookingGameState.Matching, cook.state);
		Assert.False(item("carrot").gameObject.activeSelf);
		// A matched slot turns white, and the next slot becomes the black silhouette.
		Assert.Equal(new Color(1, 1, 1, 1), slot(0));
		Assert.Equal(new Color(0, 0, 0, 1), slot(1));
		EngineHost.RunFor(0.6f);
		Drag(At(item("onion")), pot);
		Assert.Equal(new Color(1, 1, 1, 1), slot(1));
		Assert.Empty(wins);
		EngineHost.RunFor(0.6f);
		Assert.Equal(CookingGame.CookingGameState.Victory, cook.state);
		Assert.Equal(new[] { "Cooking" }, wins);
		Assert.True(cook.victorySequence.IsPlaying);
		// At victory the thought bubble has moved to showOffSpot.
		Assert.Equal(At(cook.showOffSpot), At(cook.thoughtBubble));

		// The salad comes next: the carrot is back in the pantry for it.
		EngineHost.RunFor(1.1f);
		Assert.Equal(CookingGame.CookingGameState.IntroToDish, cook.state);
		Assert.Equal("salad", cook.dishPreviewerRenderer.sprite.name);
		Assert.True(pots[1].activeSelf);
		Assert.False(pots[0].activeSelf);
		EngineHost.RunFor(1.2f);
		Assert.True(item("carrot").gameObject.activeSelf);
		// The carrot is back in the pantry by the end of the salad's intro; the extra 2 s passes
		// before the drops.
		EngineHost.RunFor(2f);
		Drag(At(item("tomato")), pot);
		EngineHost.RunFor(0.6f);
		Drag(At(item("carrot")), pot);
		EngineHost.RunFor(0.6f);
		Assert.Equal(new[] { "Cooking", "Cooking" }, wins);
		// With useFinalVictory set, finishing the last dish leads to FinalVictory and hides the
		// thought bubble.
		EngineHost.RunFor(1.1f);
		Assert.Equal(CookingGame.CookingGameState.FinalVictory, cook.state);
		Assert.True(cook.finalVictorySequence.IsPlaying);
		Assert.False(cook.thoughtBubble.gameObject.activeSelf);
	}
}
