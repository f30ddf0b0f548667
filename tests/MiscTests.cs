using System.Collections.Generic;
using System.Linq;
using GameBasics;
using UnityEngine;
using Xunit;

public class MiscTests : EngineTest
{
	/// <summary>An After Effects animation of 60 frames (25 a second) with an element for frames from..to.</summary>
	static AfterEffectElement Section(string name, int from, int to)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AfterEffectAnimation>().totalFrames = 60;
		AfterEffectElement element = go.AddComponent<AfterEffectElement>();
		element.SetToPlayOnlySectionAndClampOnEnd();
		element.sectionStartFrame = from;
		element.sectionEndFrame = to;
		return element;
	}

	static Sequence Seq(string name, int frames)
	{
		Sequence seq = Sequence.CreateNew(name);
		seq.durationInFrames = frames;
		return seq;
	}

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

	/// <summary>Presses on a world point, drags to another over some frames and lets go.</summary>
	static void Drag(Vector3 from, Vector3 to)
	{
		EngineHost.MouseDown(Screen(from));
		EngineHost.Step();
		for (int i = 1; i <= 10; i++) { EngineHost.SetMousePosition(Screen(Vector3.Lerp(from, to, i / 10f))); EngineHost.Step(); }
		EngineHost.MouseUp();
		EngineHost.Step();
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
}
