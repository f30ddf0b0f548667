using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Games5Tests : EngineTest
{
	static Sequence Seq(string name, int frames)
	{
		Sequence seq = Sequence.CreateNew(name);
		seq.durationInFrames = frames;
		return seq;
	}

	static T Clickable<T>(string name, float x, float y) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>();
		return go.AddComponent<T>();
	}

	// ---- Colouring ----

	[Fact]
	public void ColouringAPickedColourBrushesOntoTheClickedSectionAndEveryThirdColouringPlaysItsAnimation()
	{
		MainCamera();
		ColorPicker red = Clickable<ColorPicker>("red", -4, -4), blue = Clickable<ColorPicker>("blue", -2, -4);
		red.color = Color.red;
		blue.color = Color.blue;
		ColorableSection roof = Clickable<ColorableSection>("roof", 0, 3), wall = Clickable<ColorableSection>("wall", 0, 0);
		GameObject indicator = new GameObject("indicator");
		indicator.AddComponent<SpriteRenderer>();
		indicator.AddComponent<ColorIndicator>();
		GameObject brush = new GameObject("brush");
		brush.transform.position = new Vector3(5, -4, -1);
		GameObject animator = new GameObject("colouring animation");
		animator.SetActive(false);
		ColoringAnimation anim = animator.AddComponent<ColoringAnimation>();
		anim.transformToMove = brush.transform;
		anim.offset = new Vector3(0.5f, 0.5f, 0);
		anim.sequenceToPlay = Seq("brush stroke", 6);
		anim.delayColoringTime = 0.5f;
		animator.SetActive(true);
		GameObject cheer = new GameObject("cheer");
		cheer.SetActive(false);
		PlayOnceEveryXColorings every = cheer.AddComponent<PlayOnceEveryXColorings>();
		every.playOnceEvery = 3;
		every.seq = Seq("fireworks", 12);
		cheer.SetActive(true);
		EngineHost.Step();

		EngineHost.ClickWorld(red.transform.position);
		Assert.Equal(Color.red, indicator.GetComponent<SpriteRenderer>().color);
		EngineHost.ClickWorld(roof.transform.position);
		// The brush goes to the click and strokes; the colour lands once its delay has passed, and the brush goes home when the stroke ends.
		Assert.Equal(new Vector3(0.5f, 3.5f, -1), brush.transform.position);
		Assert.Equal(Color.white, roof.GetComponent<SpriteRenderer>().color);
		EngineHost.RunFor(0.5f);
		Assert.Equal(Color.red, roof.GetComponent<SpriteRenderer>().color);
		EngineHost.RunFor(0.8f);
		Assert.Equal(new Vector3(5, -4, -1), brush.transform.position);

		EngineHost.ClickWorld(blue.transform.position);
		EngineHost.ClickWorld(wall.transform.position);
		EngineHost.RunFor(1.1f);
		Assert.Equal(Color.blue, wall.GetComponent<SpriteRenderer>().color);
		Assert.Equal(Color.red, roof.GetComponent<SpriteRenderer>().color);
		Assert.False(every.seq.IsPlaying);
		EngineHost.ClickWorld(roof.transform.position);
		Assert.True(every.seq.IsPlaying);
		EngineHost.RunFor(1.1f);
		Assert.Equal(Color.blue, roof.GetComponent<SpriteRenderer>().color);
	}

	// ---- Gem catch ----

	[Fact]
	public void GemCatchAZoneTurnedOnCatchesTheFallingGemTaggedLikeItAndLetsAnotherThrough()
	{
		gemGame.CatchGemsManager manager = new GameObject("gem game").AddComponent<gemGame.CatchGemsManager>();
		GameObject zone = new GameObject("red basket");
		zone.tag = "Red";
		zone.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
		zone.GetComponent<BoxCollider2D>().isTrigger = true;
		zone.AddComponent<gemGame.CatchColliders>().manager = manager;
		Sequence start = Seq("game start", 6);
		start.objectsToEnableOnPlay.Add(zone);
		GameObject ruby = Gem("ruby", "Red", -1), sapphire = Gem("sapphire", "Blue", 1);
		EngineHost.Step();
		Assert.False(zone.activeSelf);

		start.Play();
		EngineHost.RunFor(1f);
		Assert.Equal(1, manager.gemsCaught);
		Assert.False(ruby.activeSelf);
		Assert.Equal(new[] { ruby }, manager.gemsToReset);
		Assert.True(sapphire.activeSelf);
		Assert.True(sapphire.transform.position.y < -1f);

		manager.ResetGems();
		Assert.True(ruby.activeSelf);
		Assert.Equal(0, manager.gemsCaught);
	}

	static GameObject Gem(string name, string tag, float x)
	{
		GameObject gem = new GameObject(name);
		gem.tag = tag;
		gem.transform.position = new Vector3(x, 3, 0);
		gem.AddComponent<CircleCollider2D>().radius = 0.3f;
		gem.AddComponent<Rigidbody2D>();
		return gem;
	}
}
