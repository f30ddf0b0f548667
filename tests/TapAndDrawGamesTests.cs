/*
 * Tests that drive several tap-and-draw minigames through a simulated engine: colouring, gem
 * catching, connect the dots, focus pocus, guitar, rainbow, carpet and garbage sorting. Each test
 * builds its scene by hand from GameObjects and the game's components, and usually keeps a
 * component's object inactive until its fields are set. It then advances time with EngineHost
 * (Step, Frames, RunFor), feeds clicks and drags in world positions, and asserts on the state left
 * behind. Static helpers build the repeated pieces (gems, dot pictures, buttons, bins, garbage
 * items) and the input gestures that several steps of one test share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Uses MainCamera, Clickable, Seq and Screen unqualified, so they come from the EngineTest base
/// class.
/// </summary>
public class TapAndDrawGamesTests : EngineTest
{
	/// <summary>
	/// xUnit builds a fresh instance for every test, so ThrowExceptions is set on the host before
	/// each test's scene is built.
	/// </summary>
	public TapAndDrawGamesTests() { EngineHost.ThrowExceptions = true; }

	// ---- Colouring ----

	[Fact]
	public void ColouringAPickedColourBrushesOntoTheClickedSectionAndEveryThirdColouringPlaysItsAnimation()
	{
		// The main camera comes first because clicks and drags are given as world positions.
		MainCamera();
		ColorPicker red = Clickable<ColorPicker>("red", -4, -4), blue = Clickable<ColorPicker>("blue", -2, -4);
		red.color = Color.red;
		blue.color = Color.blue;
		// Both sections start white, as the check after the first roof click shows.
		ColorableSection roof = Clickable<ColorableSection>("roof", 0, 3), wall = Clickable<ColorableSection>("wall", 0, 0);
		// The indicator's SpriteRenderer takes the picked colour, which is how the test sees which
		// picker was clicked.
		GameObject indicator = new GameObject("indicator");
		indicator.AddComponent<SpriteRenderer>();
		indicator.AddComponent<ColorIndicator>();
		GameObject brush = new GameObject("brush");
		// The brush's home; the stroke keeps its z, so a click on the roof at (0, 3) plus the
		// offset (0.5, 0.5) puts it at (0.5, 3.5, -1).
		brush.transform.position = new Vector3(5, -4, -1);
		GameObject animator = new GameObject("colouring animation");
		// The object stays inactive while its component is added and configured, so the
		// component's activation callbacks see the filled-in fields once it is turned on.
		animator.SetActive(false);
		ColoringAnimation anim = animator.AddComponent<ColoringAnimation>();
		anim.transformToMove = brush.transform;
		anim.offset = new Vector3(0.5f, 0.5f, 0);
		anim.sequenceToPlay = Seq("brush stroke", 6);
		// Matches the 0.5 s run after the roof click, after which the roof has turned red.
		anim.delayColoringTime = 0.5f;
		animator.SetActive(true);
		GameObject cheer = new GameObject("cheer");
		cheer.SetActive(false);
		PlayOnceEveryXColorings every = cheer.AddComponent<PlayOnceEveryXColorings>();
		// With 3, the first two colourings (roof, wall) leave the fireworks idle and the third
		// (roof again) starts them.
		every.playOnceEvery = 3;
		every.seq = Seq("fireworks", 12);
		cheer.SetActive(true);
		// One step lets the new components start before any click arrives.
		EngineHost.Step();

		EngineHost.ClickWorld(red.transform.position);
		Assert.Equal(Color.red, indicator.GetComponent<SpriteRenderer>().color);
		EngineHost.ClickWorld(roof.transform.position);
		// The brush goes to the click and strokes; the colour lands once its delay has passed, and the brush goes home when the stroke ends.
		Assert.Equal(new Vector3(0.5f, 3.5f, -1), brush.transform.position);
		Assert.Equal(Color.white, roof.GetComponent<SpriteRenderer>().color);
		EngineHost.RunFor(0.5f);
		Assert.Equal(Color.red, roof.GetComponent<SpriteRenderer>().color);
		// 0.5 s plus 0.8 s, that is 1.3 s after the click, the stroke is over and the brush is
		// back at (5, -4, -1).
		EngineHost.RunFor(0.8f);
		Assert.Equal(new Vector3(5, -4, -1), brush.transform.position);

		EngineHost.ClickWorld(blue.transform.position);
		EngineHost.ClickWorld(wall.transform.position);
		// 1.1 s is past the 0.5 s delay, so the wall is blue, and colouring it leaves the roof
		// red.
		EngineHost.RunFor(1.1f);
		Assert.Equal(Color.blue, wall.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.red, roof.GetComponent<SpriteRenderer>().color);
		Assert.False(every.seq.IsPlaying);
		// Blue is still picked; the fireworks start at the click itself, before this colour lands.
		EngineHost.ClickWorld(roof.transform.position);
		Assert.True(every.seq.IsPlaying);
		EngineHost.RunFor(1.1f);
		// An already coloured section can be coloured again: the roof goes from red to blue.
		Assert.Equal(Color.blue, roof.GetComponent<SpriteRenderer>().color);
	}

	// ---- Gem catch ----

	[Fact]
	public void GemCatchAZoneTurnedOnCatchesTheFallingGemTaggedLikeItAndLetsAnotherThrough()
	{
		// No camera is made here, since this test uses no clicks.
		gemGame.CatchGemsManager manager = new GameObject("gem game").AddComponent<gemGame.CatchGemsManager>();
		GameObject zone = new GameObject("red basket");
		// The zone catches only gems whose tag equals its own, so the "Red" ruby is caught and the
		// "Blue" sapphire is not.
		zone.tag = "Red";
		// A 4 by 1 box at the origin spans x from -2 to 2, so both gems, at x = -1 and x = 1, fall
		// through it.
		zone.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
		zone.GetComponent<BoxCollider2D>().isTrigger = true;
		zone.AddComponent<gemGame.CatchColliders>().manager = manager;
		// The zone is enabled by the start sequence, and the assert after the first step shows it
		// is off until that sequence plays.
		Sequence start = Seq("game start", 6);
		start.objectsToEnableOnPlay.Add(zone);
		GameObject ruby = Gem("ruby", "Red", -1), sapphire = Gem("sapphire", "Blue", 1);
		EngineHost.Step();
		Assert.False(zone.activeSelf);

		start.Play();
		EngineHost.RunFor(1f);
		// Within a second of falling, the ruby has been counted, turned off and queued in
		// gemsToReset.
		Assert.Equal(1, manager.gemsCaught);
		Assert.False(ruby.activeSelf);
		Assert.Equal(new[] { ruby }, manager.gemsToReset);
		Assert.True(sapphire.activeSelf);
		// The sapphire has fallen below -1, past the zone's lower edge at -0.5, so it went through
		// uncaught.
		Assert.True(sapphire.transform.position.y < -1f);
	}

	/// <summary>
	/// Builds a tagged gem at height 3 with a 0.3 circle collider and a Rigidbody2D, so gravity
	/// pulls it down through the catch zone.
	/// </summary>
	static GameObject Gem(string name, string tag, float x)
	{
		GameObject gem = new GameObject(name);
		gem.tag = tag;
		gem.transform.position = new Vector3(x, 3, 0);
		gem.AddComponent<CircleCollider2D>().radius = 0.3f;
		gem.AddComponent<Rigidbody2D>();
		return gem;
	}


	// ---- Connect the dots ----

	[Fact]
	public void ConnectTheDotsDraggingDotToDotDrawsTheLinesShowsEachFinishedPartAndTheLastPictureWins()
	{
		// Needs a camera, since Drag turns world positions into screen positions.
		MainCamera();
		GameObject board = new GameObject("dots game");
		// The board stays inactive until its DrawLine and DotsManager are fully set up, including
		// the picture list.
		board.SetActive(false);
		var lines = board.AddComponent<dotsGame.DrawLine>();
		// DrawLine gets a material built with a null shader.
		lines.lineMat = new Material((Shader)null);
		var manager = board.AddComponent<dotsGame.DotsManager>();
		manager.sheetAnim = new GameObject("sheet").AddComponent<Animator>();
		// animToPlay holds a PlaySequenceElement on the reward sequence, which is cast back at the
		// end to check that the reward plays.
		manager.animToPlay = Seq("reward", 12).gameObject.AddComponent<PlaySequenceElement>();
		manager.zoomIn = new GameObject("zoom");
		manager.lineConnect = Seq("line sound", 1);
		manager.pictureComplete = Seq("picture done", 6);
		// A stick, then a triangle whose roof shows once two of its sides are drawn.
		manager.pictureList = new List<dotsGame.DotPicture> {
			Picture("stick", new[] { new Vector3(-2, 0, 0), new Vector3(2, 0, 0) }, new[] { 1, 2 }, new[] { 1, 2 }),
			Picture("triangle", new[] { new Vector3(-3, -2, 0), new Vector3(0, 3, 0), new Vector3(3, -2, 0) }, new[] { 1, 2, 2, 3, 3, 1 }, new[] { 1, 2, 2, 3 }, new[] { 1, 2, 2, 3, 3, 1 }) };
		board.SetActive(true);
		// After 1.1 s the first picture is shown and the second is still hidden.
		EngineHost.RunFor(1.1f);
		dotsGame.DotPicture stick = manager.pictureList[0], triangle = manager.pictureList[1];
		Assert.True(stick.picParent.gameObject.activeSelf);
		Assert.False(triangle.picParent.gameObject.activeSelf);

		// A line let go of between dots is taken away.
		Drag(stick.dots[0].geo, new Vector3(0, 2, 0));
		Assert.Empty(stick.picParent.GetComponentsInChildren<LineRenderer>());
		Assert.False(stick.images[0].sprite.enabled);

		// Dragging dot 1 onto dot 2 makes connection (1, 2), the one pair that the stick's only
		// image needs, so the image shows and one line spans the two dot positions.
		Drag(stick.dots[0].geo, stick.dots[1].geo.transform.position);
		LineRenderer line = stick.picParent.GetComponentsInChildren<LineRenderer>().Single();
		Assert.Equal(new Vector3(-2, 0, 0), line.GetPosition(0));
		Assert.Equal(new Vector3(2, 0, 0), line.GetPosition(1));
		Assert.True(stick.images[0].sprite.enabled);
		// The finished picture plays pictureComplete within 1.1 s, and 3 s later the triangle has
		// replaced the stick as currentPic.
		EngineHost.RunFor(1.1f);
		Assert.True(manager.pictureComplete.IsPlaying);
		EngineHost.RunFor(3f);
		Assert.True(triangle.picParent.gameObject.activeSelf);
		Assert.False(stick.picParent.gameObject.activeSelf);
		Assert.Equal(triangle, manager.currentPic);
		EngineHost.RunFor(1f);

		// The triangle drawn from its top dot the other way round: the roof shows after two sides, the whole after three.
		Drag(triangle.dots[1].geo, triangle.dots[0].geo.transform.position);
		Assert.False(triangle.images[0].sprite.enabled);
		// After (1, 2) and (2, 3), image 0, which needs just those two pairs, shows; image 1 needs
		// (3, 1) too.
		Drag(triangle.dots[1].geo, triangle.dots[2].geo.transform.position);
		Assert.True(triangle.images[0].sprite.enabled);
		Assert.False(triangle.images[1].sprite.enabled);
		Assert.False(manager.gameState.State is dotsGame.DotsManager.Win);
		// The closing side (3, 1) completes every connection, so image 1 shows and there are three
		// lines.
		Drag(triangle.dots[2].geo, triangle.dots[0].geo.transform.position);
		Assert.True(triangle.images[1].sprite.enabled);
		Assert.Equal(3, triangle.picParent.GetComponentsInChildren<LineRenderer>().Length);
		// About 2 s after the last line the manager is in its Win state, the reward sequence
		// plays, and the drawn lines have been removed.
		EngineHost.RunFor(2.1f);
		Assert.True(manager.gameState.State is dotsGame.DotsManager.Win);
		Assert.True(((PlaySequenceElement)manager.animToPlay).sequenceToPlay.IsPlaying);
		Assert.Empty(triangle.picParent.GetComponentsInChildren<LineRenderer>());
	}

	/// <summary>A picture: dots numbered from 1 with sphere colliders under its parent, the connections as pairs, and one image per list of pairs.</summary>
	static dotsGame.DotPicture Picture(string name, Vector3[] dots, int[] connections, params int[][] images)
	{
		// Each picture gets its own root transform; dots and image parts are created under it, so
		// showing or hiding the root covers the whole picture.
		var pic = new dotsGame.DotPicture { Name = name, picParent = new GameObject(name).transform };
		pic.dots = new List<dotsGame.DotPoint>();
		// Dots are numbered i + 1, so they start at 1, as the numbers in the connection arrays do.
		for (int i = 0; i < dots.Length; i++)
		{
			GameObject dot = new GameObject(name + " dot " + (i + 1));
			dot.transform.SetParent(pic.picParent);
			dot.transform.position = dots[i];
			// Each dot gets a 3D SphereCollider of radius 0.4, which sets how close a press or
			// release must be to hit it.
			dot.AddComponent<SphereCollider>().radius = 0.4f;
			// The ParticleSystem is added before the ParticlePlayer, so the player is added to an
			// object that already has one.
			dot.AddComponent<ParticleSystem>();
			pic.dots.Add(new dotsGame.DotPoint { pointNum = i + 1, geo = dot, player = dot.AddComponent<ParticlePlayer>() });
		}
		// Turns a flat array into consecutive pairs, ends.Length / 2 of them, so a trailing odd
		// number is dropped; for example {1, 2, 2, 3} gives (1, 2) and (2, 3).
		Func<int[], List<dotsGame.Connections>> pairs = ends => Enumerable.Range(0, ends.Length / 2).Select(k => new dotsGame.Connections { a = ends[2 * k], b = ends[2 * k + 1] }).ToList();
		pic.connections = pairs(connections);
		// One image per params array, each a child object "part k" (k from 0) with its own
		// SpriteRenderer, whose enabled flag is what the test reads.
		pic.images = images.Select((ends, k) =>
		{
			GameObject part = new GameObject(name + " part " + k);
			part.transform.SetParent(pic.picParent);
			return new dotsGame.DrawnImage { requiredConnections = pairs(ends), sprite = part.AddComponent<SpriteRenderer>() };
		}).ToList();
		return pic;
	}

	/// <summary>Presses on a dot, moves the held mouse to a point and lets go there.</summary>
	static void Drag(GameObject from, Vector3 to)
	{
		// Two frames between press, move and release, so the drag components see each event on its
		// own frames.
		EngineHost.MouseDown(Screen(from.transform.position));
		EngineHost.Frames(2);
		EngineHost.SetMousePosition(Screen(to));
		EngineHost.Frames(2);
		EngineHost.MouseUp();
		EngineHost.Frames(2);
	}

	// ---- Focus pocus ----

	[Fact]
	public void FocusPocusClickingEachRevealedChoiceWinsAndAWrongClickRevealsTheSameChoiceAgain()
	{
		// Needs a camera because the choice buttons are clicked in world positions.
		MainCamera();
		var manager = new GameObject("focus pocus").AddComponent<focusGame.FocusPocusManager>();
		manager.introAnimation = Seq("intro", 6);
		manager.firstReveal = Seq("reveal", 6);
		manager.badReveal = Seq("bad reveal", 6);
		manager.victory = Seq("victory", 6);
		manager.clickSnd = Seq("click", 1);
		manager.hideIcons = new GameObject("hide icons").AddComponent<Element>();
		manager.showIcons = new GameObject("show icons").AddComponent<Element>();
		manager.groups = new List<focusGame.ChoiceGroups>();
		var buttons = new Dictionary<focusGame.ChoiceTypes, Vector3>();
		float x = -3;
		// One group and one button per ChoiceTypes value, in enum order, with the buttons 3 apart
		// from x = -3 at y = -3.
		foreach (focusGame.ChoiceTypes choice in Enum.GetValues(typeof(focusGame.ChoiceTypes)))
		{
			Sequence found = Seq(choice + " found", 6);
			// aeObj is the blur the test checks for which choice is revealed; animType wraps the
			// choice's found sequence so it can be checked after a right click.
			manager.groups.Add(new focusGame.ChoiceGroups { cType = choice, aeObj = new GameObject(choice + " blur"), animType = found.gameObject.AddComponent<PlaySequenceElement>(), icon = new GameObject(choice + " icon") });
			var button = Clickable<focusGame.DoOnMouseDown>(choice + " button", x, -3);
			button.choice = choice;
			button.manager = manager;
			buttons[choice] = button.transform.position;
			x += 3;
		}
		// Right after the first step no blur is shown and the intro plays; 1.1 s later the first
		// group's blur is revealed.
		EngineHost.Step();
		Assert.All(manager.groups, g => Assert.False(g.aeObj.activeSelf));
		Assert.True(manager.introAnimation.IsPlaying);
		EngineHost.RunFor(1.1f);

		// The first choice is revealed; clicking another one is wrong and reveals the same choice again.
		focusGame.ChoiceGroups first = manager.groups[0];
		Assert.True(first.aeObj.activeSelf);
		// Clicking the second group's button is wrong while the first is revealed, so this needs
		// at least two ChoiceTypes values.
		EngineHost.ClickWorld(buttons[manager.groups[1].cType]);
		Assert.True(manager.badReveal.IsPlaying);
		EngineHost.RunFor(1.1f);
		Assert.True(first.aeObj.activeSelf);
		// After a wrong click, nextUp still has the same choice at its head.
		Assert.Equal(first.cType, manager.nextUp.Peek());

		// Choices are revealed in the groups' list order; a right click plays that group's found
		// sequence, and victory only starts after the last one.
		foreach (focusGame.ChoiceGroups group in manager.groups)
		{
			Assert.True(group.aeObj.activeSelf);
			Assert.False(manager.victory.IsPlaying);
			EngineHost.ClickWorld(buttons[group.cType]);
			Assert.True(((PlaySequenceElement)group.animType).sequenceToPlay.IsPlaying);
			EngineHost.RunFor(1.1f);
		}
		Assert.True(manager.victory.IsPlaying);
		// Each right answer is taken off nextUp, so it is empty at the end.
		Assert.Empty(manager.nextUp);
	}

	// ---- Guitar ----

	const float Beat = 1f / 64f; // an exact step, so the song's timers all tick in step

	[Fact]
	public void GuitarHitsInsideTheWindowScoreAndOpenTheirWireMissesCloseItAndTheHighScoreIsKept()
	{
		MainCamera();
		GameObject stage = new GameObject("guitar");
		stage.SetActive(false);
		var spawner = stage.AddComponent<guitar.IconSpawner>();
		// Two lanes, wire 1 at x = -1.5 and wire 2 at x = 1.5 (wire * 3 - 4.5), each running from
		// y = 5 down to y = -5.
		for (int wire = 1; wire <= 2; wire++)
		{
			var lane = new guitar.SpawnLane { start = new GameObject("start " + wire).transform, end = new GameObject("end " + wire).transform, contactStart = 70, contact = 90 };
			lane.start.position = new Vector3(wire * 3 - 4.5f, 5, 0);
			lane.end.position = new Vector3(wire * 3 - 4.5f, -5, 0);
			GameObject sparks = new GameObject("sparks " + wire);
			sparks.AddComponent<ParticleSystem>();
			lane.effect = sparks.AddComponent<ParticlePlayer>();
			spawner.spawnLane.Add(lane);
		}
		var music = stage.AddComponent<guitar.MusicManager>();
		music.mainTrack = new GameObject("main track").AddComponent<AudioSource>();
		music.soloTrack = new GameObject("solo track").AddComponent<AudioSource>();
		music.multi = new List<guitar.MultiSoloType>();
		// A new mixer; its snapshots are looked up by name.
		music.mix = new UnityEngine.Audio.AudioMixer();
		music.normalSnap = music.mix.FindSnapshot("normal");
		music.missSnap = music.mix.FindSnapshot("miss");
		music.inBetweenSongs = music.mix.FindSnapshot("between");
		music.states = new GameObject("states").AddComponent<Animator>();
		music.animSlow = Seq("slow", 6);
		music.animMed = Seq("medium", 6);
		music.animFast = Seq("fast", 6);
		music.idle = Seq("idle", 6);
		music.applause = Seq("applause", 6);
		music.imageBar = new GameObject("progress").AddComponent<UnityEngine.UI.Slider>();
		music.scoreBar = new GameObject("score bar").AddComponent<UnityEngine.UI.Slider>();
		music.highScoreBar = new GameObject("high score bar").AddComponent<UnityEngine.UI.Slider>();
		music.scoreDisp = new GameObject("score").AddComponent<TMPro.TextMeshProUGUI>();
		music.songDisp = new GameObject("song").AddComponent<TMPro.TextMeshProUGUI>();
		music.finalScoreDisp = new GameObject("final score").AddComponent<TMPro.TextMeshPro>();
		// The scene's song: three notes, at 1 s on wire 1, 2 s on wire 2 and 3 s on wire 1, over a 4 s track.
		guitar.Song song = ScriptableObject.CreateInstance<guitar.Song>();
		song.name = "tune";
		// The timing data is CSV with a header; start times are written as minutes:seconds and the
		// end column is left empty.
		song.timingData = new TextAsset("key,start,wire,end\n1,0:01,1,\n2,0:02,2,\n3,0:03,1,");
		// 4 * 44100 samples at 44100 Hz in one channel make a 4 s clip, the track length the
		// timings sit in.
		song.mainTrack = AudioClip.Create("tune", 4 * 44100, 1, 44100, false);
		song.soloTrack = AudioClip.Create("tune solo", 4 * 44100, 1, 44100, false);
		song.intensity = guitar.SongIntensity.medium;
		music.songs.Add(song);
		// The song button sends SongSwitch with parameter 0; each wire button sends BtnHit with
		// its zero-based wire index, 0 or 1.
		SpriteSwapBtn songButton = Button("song", new Vector3(0, 4, 0), stage, "SongSwitch", 0);
		SpriteSwapBtn[] wires = { Button("wire 1", new Vector3(-1.5f, -4, 0), stage, "BtnHit", 0), Button("wire 2", new Vector3(1.5f, -4, 0), stage, "BtnHit", 1) };
		stage.SetActive(true);
		// Every step in this test uses Beat, so time advances in exact sixty-fourths of a second.
		EngineHost.Step(Beat);

		// Each note is in its wire's window from 0.78 s to 1 s after it shows, that is 0.78 s to 1 s after its time on the track.
		Press(songButton.transform.position);
		// The wire 1 press comes about 1.9 s into the track, inside the 1.78 s to 2.0 s window of
		// the 1 s note, so it scores 1.
		EngineHost.RunFor(1.9f, Beat);
		Assert.True(music.mainTrack.isPlaying);
		Press(wires[0].transform.position);
		Assert.Equal(1f, music.score);
		float open;
		// After the hit, the mixer parameter "S1" for wire 1 reads 0, and animMed plays because
		// the song's intensity is medium.
		Assert.True(music.mix.GetFloat("S1", out open));
		Assert.Equal(0f, open);
		Assert.True(music.animMed.IsPlaying);
		// By about 3.6 s the wire 2 note's window (2.78 s to 3.0 s) has passed with no press, so
		// "S2" is set to -80 and the score stays 1.
		EngineHost.RunFor(1.7f, Beat);
		Assert.True(music.mix.GetFloat("S2", out open));
		Assert.Equal(-80f, open);
		Assert.Equal(1f, music.score);
		// Pressed too early, the third note isn't hit.
		Press(wires[0].transform.position);
		Assert.Equal(1f, music.score);
		// 0.2 s later, about 3.8 s in, the press falls inside the 3.78 s to 4.0 s window of the 3
		// s note.
		EngineHost.RunFor(0.2f, Beat);
		Press(wires[0].transform.position);
		Assert.Equal(2f, music.score);

		// After the 4 s track has ended, the idle sequence plays and the score of 2 is kept under
		// the key "Song:" plus the song's name.
		EngineHost.RunFor(1.5f, Beat);
		Assert.True(music.idle.IsPlaying);
		Assert.Equal(2, PlayerPrefs.GetInt("Song:tune"));
		Assert.Equal(2, song.GetHighscore());

		// Played again with icons that travel half a second, the song goes on past the switch's second.
		music.iconTravelTime = 0.5f;
		Press(songButton.transform.position);
		EngineHost.RunFor(1.5f, Beat);
		Assert.True(music.mainTrack.isPlaying);
	}

	/// <summary>
	/// Builds a SpriteSwapBtn that sends message with param to target; only BtnHit buttons also
	/// send BtnUp on release, so the song button sends nothing when let go.
	/// </summary>
	static SpriteSwapBtn Button(string name, Vector3 position, GameObject target, string message, int param)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		SpriteSwapBtn button = go.AddComponent<SpriteSwapBtn>();
		button.placeToCall = target;
		button.funcTocall = message;
		button.param = param;
		button.sendMouseUpEvent = message == "BtnHit";
		button.funcOnUp = "BtnUp";
		return button;
	}

	/// <summary>
	/// One press takes two Beat steps, so it moves the song's clock on by 1/32 s.
	/// </summary>
	static void Press(Vector3 world)
	{
		EngineHost.MouseDown(Screen(world));
		EngineHost.Step(Beat);
		EngineHost.MouseUp();
		EngineHost.Step(Beat);
	}

	// ---- Rainbow ----

	[Fact]
	public void RainbowTappingEachWantedColourAsItShinesBuildsTheBowToTheEndAndAWrongTapStartsOver()
	{
		MainCamera();
		new GameObject("time pulse").AddComponent<GameBasics.TimePulse>();
		GameObject sky = new GameObject("rainbow");
		// An 8 by 6 box on the manager, so a click at the manager's position is a tap on the
		// rainbow.
		sky.AddComponent<BoxCollider2D>().size = new Vector2(8, 6);
		var manager = sky.AddComponent<rain.RainbowManager>();
		manager.magiAnims = new List<GameObject>();
		// Three colours; magiAnims lists their magic objects in the same order as the rainbow
		// list.
		foreach (string name in new[] { "red", "yellow", "blue" })
		{
			var colour = new rain.ColorType { name = name, bowColor = new GameObject(name + " bow") };
			colour.magiElem = new GameObject(name + " magic").AddComponent<AfterEffectAnimation>();
			colour.magiElem.totalFrames = 60;
			colour.ShineElem = Seq(name + " shine", 3).gameObject.AddComponent<PlaySequenceElement>();
			colour.flash = new GameObject(name + " flash").AddComponent<Element>();
			colour.corrParticle = new GameObject(name + " sparkle").AddComponent<Element>();
			colour.sndSel = new GameObject(name + " sound").AddComponent<SoundElement>();
			manager.rainbow.Add(colour);
			manager.magiAnims.Add(colour.magiElem.gameObject);
		}
		manager.hide = new GameObject("hide").AddComponent<Element>();
		manager.blankPull = Blank("pull");
		manager.blankGood = Blank("good");
		manager.blankBad = Blank("bad");
		manager.blankIdle = Blank("idle");
		manager.pullSeq = Seq("pull", 6);
		manager.goodSeq = Seq("good", 6);
		manager.badSeq = Seq("bad", 6);
		manager.idleSeq = Seq("idle", 6);
		manager.end = Seq("end", 6);
		manager.endGeo = new GameObject("whole rainbow");
		EngineHost.Step();

		// A played SendMessageElement starts the game.
		SendMessageElement start = new GameObject("start").AddComponent<SendMessageElement>();
		start.messageTarget = sky;
		// SendMessageElement gets no functionToCall here, only a target.
		start.Play();
		EngineHost.Step();
		// A tap before any colour has shone is a wrong tap: the bad pull plays and the game starts over.
		EngineHost.ClickWorld(manager.transform.position);
		Assert.True(manager.badSeq.IsPlaying);
		EngineHost.RunFor(2.1f);
		// The colour whose magic is showing is the one wanted; tapping while it shines builds its
		// piece of the bow.
		rain.ColorType wanted = TapWhenShining(manager, true);
		EngineHost.RunFor(1.1f);
		Assert.True(wanted.bowColor.activeSelf);
		// The extra second lets the good pull finish before the next tap is waited for.
		EngineHost.RunFor(1f);

		// Tapping while another colour shines plays the bad pull and starts over with no bow.
		TapWhenShining(manager, false);
		Assert.True(manager.badSeq.IsPlaying);
		EngineHost.RunFor(2.1f);
		Assert.False(wanted.bowColor.activeSelf);

		// After the wrong tap the bow is empty again, so three right taps in a row give counts of
		// 1, 2 and 3.
		for (int piece = 1; piece <= 3; piece++)
		{
			wanted = TapWhenShining(manager, true);
			Assert.True(manager.goodSeq.IsPlaying);
			EngineHost.RunFor(1.1f);
			Assert.Equal(piece, manager.rainbow.Count(c => c.bowColor.activeSelf));
			Assert.False(manager.endGeo.activeSelf);
			EngineHost.RunFor(1f);
		}
		// The whole rainbow and the end sequence appear between 1.1 s and 2.1 s after the third
		// right tap.
		Assert.True(manager.endGeo.activeSelf);
		Assert.True(manager.end.IsPlaying);
	}

	/// <summary>
	/// A stand-alone after-effect element whose animation has 60 frames, used for the manager's
	/// pull, good, bad and idle blanks.
	/// </summary>
	static AfterEffectElement Blank(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AfterEffectAnimation>().totalFrames = 60;
		return go.AddComponent<AfterEffectElement>();
	}

	/// <summary>Waits for the wanted colour (the one whose magic shows), or another one, to shine, and taps the rainbow.</summary>
	static rain.ColorType TapWhenShining(rain.RainbowManager manager, bool right)
	{
		// Single throws unless exactly one colour's magic is showing.
		rain.ColorType wanted = manager.rainbow.Single(c => c.magiElem.gameObject.activeSelf);
		Func<rain.ColorType, bool> shining = c => ((PlaySequenceElement)c.ShineElem).sequenceToPlay.IsPlaying;
		// Waits at most 10 s of game time.
		float end = Time.time + 10f;
		while (!manager.rainbow.Any(c => (c == wanted) == right && shining(c)) && Time.time < end) EngineHost.Step();
		// Fails the test if the loop stopped by timing out rather than by the colour shining.
		Assert.True(Time.time < end);
		EngineHost.ClickWorld(manager.transform.position);
		return wanted;
	}

	// ---- Carpet ----

	[Fact]
	public void CarpetClickingThePieceColoursItAndClickingTheCarpetJigglesItAndScrollsToTheNext()
	{
		MainCamera();
		GameObject button = new GameObject("carpet button");
		button.transform.position = new Vector3(4, -4, 0);
		// The collider that takes carpet clicks; the test shows it is turned off while a change
		// runs and back on after.
		button.AddComponent<PolygonCollider2D>();
		var changer = button.AddComponent<carpet.CarpetChanger>();
		changer.jigg = button.AddComponent<GameBasics.Jiggle>();
		changer.btnAnim = button.AddComponent<tk2dSpriteAnimator>();
		// The button's default clip is named "roll" and has 30 frames.
		changer.btnAnim.DefaultClip = new tk2dSpriteAnimationClip { name = "roll", frameCount = 30 };
		changer.animLen = 2;
		changer.onClick = Seq("click", 1);
		changer.watchB = new GameObject("black watch").transform;
		changer.watchW = new GameObject("white watch").transform;
		// Each change animation bonds the carpet to its watched transform at once and carries that down by 3.
		changer.nextAnimation = ChangeAnimation("black", button, "BondB", changer.watchB);
		changer.nextWhite = ChangeAnimation("white", button, "BondW", changer.watchW);
		// middle is at the origin and away at (0, -10, 0); the first carpet starts in the middle
		// and the others start away.
		Transform middle = new GameObject("middle").transform, away = new GameObject("away").transform;
		away.position = new Vector3(0, -10, 0);
		for (int i = 0; i < 3; i++)
		{
			var rug = new GameObject("carpet " + i).AddComponent<tk2dCarpetExtension.ScrollOnEvent>();
			rug.center = middle;
			rug.end = away;
			rug.transform.position = i == 0 ? middle.position : away.position;
			changer.carpets.Add(rug);
		}
		// The carpet's piece with its colour overlay, as CarpetManager makes them in the editor.
		var pieces = new GameObject("pieces").AddComponent<carpet.CarpetManager>();
		pieces.transform.position = new Vector3(-4, 3, 0);
		pieces.listToGen.Add(Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f)));
		// GenSprites builds the piece under the manager; the piece's first child is the colour
		// overlay template.
		pieces.GenSprites();
		Transform piece = pieces.transform.GetChild(0);
		GameObject template = piece.GetChild(0).gameObject;
		EngineHost.Step();
		// After one step the template is inactive; clicks work on tinted copies of it.
		Assert.False(template.activeSelf);

		// A click on the piece picks a colour and slides a tinted copy of the overlay in; the next click slides that one out for another.
		EngineHost.ClickWorld(piece.position);
		GameObject overlay = piece.GetChild(1).gameObject;
		Color32 picked = carpet.CarpetChanger.colorChange.Value;
		Color32 tint = overlay.GetComponent<UnityEngine.UI.Image>().color;
		Assert.Equal(new[] { picked.r, picked.g, picked.b, (byte)185 }, new[] { tint.r, tint.g, tint.b, tint.a });
		EngineHost.RunFor(1f);
		// After 1 s the copy has slid in, its pivot y at 0.5; after the next click it slides out
		// to -0.5.
		Assert.Equal(0.5f, overlay.GetComponent<RectTransform>().pivot.y, 3);
		EngineHost.ClickWorld(piece.position);
		Assert.NotEqual(picked, carpet.CarpetChanger.colorChange.Value);
		EngineHost.RunFor(1f);
		Assert.Equal(-0.5f, overlay.GetComponent<RectTransform>().pivot.y, 3);
		EngineHost.RunFor(1.1f);
		// Unity's == reports a destroyed object as null, so the old overlay has been destroyed,
		// and the two children left are the template and the new copy.
		Assert.True(overlay == null);
		Assert.Equal(2, piece.childCount);

		// A click on the carpet jiggles it, plays its animation and carries the carpet off; the next one scrolls in.
		EngineHost.ClickWorld(button.transform.position);
		Assert.True(changer.btnAnim.Playing);
		Assert.NotEqual(Quaternion.identity, button.transform.rotation);
		Assert.False(button.GetComponent<PolygonCollider2D>().enabled);
		EngineHost.RunFor(1.5f);
		// The carpet is bonded to watchB, which the carry moves down by 3, so 1.5 s in it is at
		// (0, -3, 0), and 0.6 s later it is at away.
		Assert.Equal(new Vector3(0, -3, 0), changer.carpets[0].transform.position);
		EngineHost.RunFor(0.6f);
		Assert.Equal(away.position, changer.carpets[0].transform.position);
		EngineHost.RunFor(1f);
		// About 3 s after the click the second carpet has scrolled to the middle, and 1 s later
		// the button takes clicks again.
		Assert.Equal(middle.position, changer.carpets[1].transform.position);
		EngineHost.RunFor(1f);
		Assert.True(button.GetComponent<PolygonCollider2D>().enabled);

		// The next click runs the other animation and brings on the third carpet.
		EngineHost.ClickWorld(button.transform.position);
		Assert.True(changer.nextWhite.IsPlaying);
		EngineHost.RunFor(3.2f);
		Assert.Equal(away.position, changer.carpets[1].transform.position);
		Assert.Equal(middle.position, changer.carpets[2].transform.position);
	}

	/// <summary>
	/// A 12-step sequence whose first event sends the bond message to the changer and whose later
	/// event moves the watch down by 3, so the carpet is bonded before the watch moves.
	/// </summary>
	static Sequence ChangeAnimation(string name, GameObject changer, string bond, Transform watch)
	{
		Sequence seq = Seq(name + " change", 12);
		SendMessageElement message = new GameObject(name + " bond").AddComponent<SendMessageElement>();
		message.messageTarget = changer;
		message.functionToCall = bond;
		MoveElement carry = new GameObject(name + " carry").AddComponent<MoveElement>();
		carry.transformToMove = watch;
		carry.deltaVector = new Vector3(0, -3, 0);
		seq.sequenceEvents.Add(new SequenceEvent(message, 0));
		seq.sequenceEvents.Add(new SequenceEvent(carry, 6));
		return seq;
	}

	// ---- Sort garbage ----

	[Fact]
	public void SortGarbageItemsDroppedOnTheirBinsComeFromTheQueueFiveAtATimeAndTheLastOneWins()
	{
		MainCamera();
		var manager = new GameObject("sort garbage").AddComponent<sortgarbage.SortGarbageManager>();
		manager.victoryAnim = Seq("victory", 6);
		// The 0.5 s win delay is why victory is checked after a 0.6 s run.
		manager.gameWinDelay = 0.5f;
		// As the scene holds it: a placed piece plays a sequence whose element messages the manager once the piece is gone.
		Sequence thrownIn = Seq("thrown in", 1);
		SendMessageElement message = new GameObject("refill").AddComponent<SendMessageElement>();
		message.messageTarget = manager.gameObject;
		thrownIn.sequenceEvents.Add(new SequenceEvent(message, 0));
		thrownIn.gameObject.AddComponent<PlaySequenceElement>();
		thrownIn.gameObject.AddComponent<PlayElementOnPiecePlaced>();
		Sequence paperLid = Seq("paper lid", 6), plasticLid = Seq("plastic lid", 6);
		// Bins at (-3, 3) and (3, 3).
		Transform paper = Bin("paper bin", -3, paperLid), plastic = Bin("plastic bin", 3, plasticLid);
		var items = new List<GameObject>();
		// Seven items along y = -3 from x = -6 to 6; even ones belong in the paper bin and odd
		// ones in the plastic bin.
		for (int i = 0; i < 7; i++)
			items.Add(Garbage("item" + i, -6 + 2 * i, i % 2 == 0 ? paper : plastic, i % 2 == 0 ? paperLid : plasticLid));
		manager.dragItemList.AddRange(items);
		EngineHost.Frames(2);
		// Only five of the seven items are in play at once; the other two wait in the queue.
		Assert.Equal(5, items.Count(g => g.activeSelf));

		// Carried near its bin the item opens the lid; carried away again, the bin plays its closing action.
		GameObject first = items.First(g => g.activeSelf);
		Transform bin = first.GetComponent<GameBasics.SnapToSpot>().spot;
		Sequence lid = first.GetComponent<sortgarbage.OnDistanceBehavior>().OnSnapElement;
		EngineHost.MouseDown(Screen(first.transform.position));
		EngineHost.Step();
		// 1.5 below the bin is within the item's open distance of 2 but outside its snap distance
		// of 1, so the lid opens without the item snapping in.
		EngineHost.SetMousePosition(Screen(bin.position + Vector3.down * 1.5f));
		EngineHost.Frames(30);
		Assert.True(lid.IsPlaying);
		EngineHost.SetMousePosition(Screen(new Vector3(0, -3, 0)));
		EngineHost.Frames(30);
		Assert.True(((PlaySequenceElement)bin.GetComponent<sortgarbage.TargetBehavior>().action).sequenceToPlay.IsPlaying);
		// Let go at (0, -3), far from its bin, the item doesn't snap and stays in play.
		EngineHost.MouseUp();
		EngineHost.RunFor(2f);

		int dropped = 0;
		while (items.Any(g => g.activeSelf))
		{
			GameObject item = items.First(g => g.activeSelf);
			EngineHost.MouseDown(Screen(item.transform.position));
			EngineHost.Step();
			// Released right on its bin, the item snaps, and DisableOnSnapToSpot turns it off.
			EngineHost.SetMousePosition(Screen(item.GetComponent<GameBasics.SnapToSpot>().spot.position));
			EngineHost.Frames(30);
			EngineHost.MouseUp();
			EngineHost.Frames(2);
			Assert.False(item.activeSelf);
			dropped++;
			// Each drop brings the next queued item on, until the queue runs dry.
			Assert.Equal(Math.Min(5, 7 - dropped), items.Count(g => g.activeSelf));
			Assert.False(manager.victoryAnim.IsPlaying);
		}
		EngineHost.RunFor(0.6f);
		Assert.Equal(7, dropped);
		Assert.True(manager.victoryAnim.IsPlaying);
	}

	static Transform Bin(string name, float x, Sequence lid)
	{
		GameObject bin = new GameObject(name);
		bin.transform.position = new Vector3(x, 3, 0);
		Sequence close = Seq(name + " closes", 6);
		// The bin's action is a PlaySequenceElement on its closing sequence.
		bin.AddComponent<sortgarbage.TargetBehavior>().action = close.gameObject.AddComponent<PlaySequenceElement>();
		return bin.transform;
	}

	/// <summary>
	/// A draggable item (Selectable and DragWithMouse) that snaps onto its bin within 1 and plays
	/// the lid sequence within 2.
	/// </summary>
	static GameObject Garbage(string name, float x, Transform bin, Sequence lid)
	{
		GameObject item = new GameObject(name);
		item.transform.position = new Vector3(x, -3, 0);
		item.AddComponent<BoxCollider2D>();
		item.AddComponent<GameBasics.Selectable>();
		item.AddComponent<GameBasics.DragWithMouse>();
		GameBasics.SnapToSpot snap = item.AddComponent<GameBasics.SnapToSpot>();
		snap.spot = bin;
		snap.maxDistance = 1f;
		item.AddComponent<DisableOnSnapToSpot>();
		var near = item.AddComponent<sortgarbage.OnDistanceBehavior>();
		near.OnSnapElement = lid;
		near.distToOpen = 2f;
		return item;
	}
}
