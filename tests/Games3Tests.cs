using System;
using System.Collections.Generic;
using System.Linq;
using GameBasics;
using UniRx;
using UnityEngine;
using Xunit;

public class Games3Tests : EngineTest
{
	static Sequence Seq(string name, int frames)
	{
		Sequence seq = Sequence.CreateNew(name);
		seq.durationInFrames = frames;
		return seq;
	}

	static Sprite Art(string name)
	{
		return Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
	}

	/// <summary>Runs a maker's [ExecuteInEditMode] init in edit mode, lets the designer touch up what it
	/// built (still in edit mode), then enters play mode.</summary>
	static void Build(Action tick, Action designer = null)
	{
		EngineHost.ThrowExceptions = true;
		EngineHost.EditMode = true;
		tick();
		EngineHost.Step();
		if (designer != null) designer();
		EngineHost.EditMode = false;
	}

	/// <summary>Presses on a piece, moves the mouse to a point, and lets go there.</summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		EngineHost.MouseDown(Screen(from));
		EngineHost.Step();
		EngineHost.SetMousePosition(Screen(to));
		EngineHost.Frames(20);
		EngineHost.MouseUp();
		EngineHost.Step();
	}

	static Vector3 At(Transform t) { return t.position; }

	static List<string> Wins(GameObject owner)
	{
		var wins = new List<string>();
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
		multi.SetActive(false);
		var manager = multi.AddComponent<multiPuzzle.MultiPuzzleManager>();
		manager.puzzleList.Add(first);
		manager.puzzleList.Add(second);
		manager.showNewPuzzle = Seq("showNewPuzzle", 6);
		manager.finalVictory = Seq("finalVictory", 6);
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
		Events.EventDelegate<GameFinishedEvent> onFinished = e => finished++;
		Events.instance.AddListener(onFinished);
		var victories = new List<int>();
		first.victoryEvent.Subscribe(victories.Add);
		EngineHost.Step();
		Assert.True(first.gameObject.activeSelf);
		Assert.False(second.gameObject.activeSelf);
		Assert.True(manager.showNewPuzzle.IsPlaying);

		PuzzleGame.MatchPair sun = first.matchPairs[0], moon = first.matchPairs[1];
		Drag(At(sun.itemToSnap), At(sun.spotToSnapTo));
		Assert.False(sun.itemToSnap.gameObject.activeSelf);
		Assert.Empty(wins);
		Drag(At(moon.itemToSnap), At(moon.spotToSnapTo));
		Assert.Equal(new[] { "Puzzle" }, wins);
		Assert.Equal(1, finished);
		Assert.Equal(new[] { first.gameObject.GetInstanceID() }, victories);
		Assert.True(first.victorySequence.IsPlaying);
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
		EngineHost.RunFor(2f);
		Assert.Equal(treeStart, At(tree));
		foreach (PuzzleGame.MatchPair pair in second.matchPairs)
			Drag(At(pair.itemToSnap), At(pair.spotToSnapTo));
		Assert.Equal(new[] { "Puzzle", "Puzzle" }, wins);
		Assert.False(manager.finalVictory.IsPlaying);
		EngineHost.RunFor(1.1f);
		Assert.False(second.gameObject.activeSelf);
		Assert.True(manager.finalVictory.IsPlaying);
		Events.instance.RemoveListener(onFinished);
	}
}
