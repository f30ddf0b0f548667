/*
 * Checks the playable elements against a fresh engine: After Effects sections, chaining, timed
 * sequences, a sequence-playing element, and elements started by clicks or collisions. Each test
 * builds its objects, takes one `EngineHost.Step` so their start-up runs, then advances simulated
 * time and checks state at chosen moments.
 */
using UnityEngine;
using UniRx;
using Xunit;

public class ElementsTests : EngineTest
{
	[Fact]
	public void AfterEffectElementPlaysItsSectionAndStopsAtItsEnd()
	{
		AfterEffectElement element = Section("door", 10, 20);
		int stops = 0;
		element.onStopEvent += () => stops++;
		// One step runs the components' start-up, showing that the element does not start its
		// animation on its own.
		EngineHost.Step();
		Assert.False(element.afterAffectAnim.isPlaying);

		element.Play();
		EngineHost.RunFor(0.2f);
		Assert.True(element.isPlaying);
		// At 25 frames a second, 0.2 s is 5 frames, so playback from frame 10 is near frame 15.
		Assert.InRange(element.afterAffectAnim.currentFrame, 14, 16);

		// By 0.7 s the 10-frame section (0.4 s) is over, so it must sit clamped on frame 20 with
		// one stop raised.
		EngineHost.RunFor(0.5f);
		Assert.False(element.isPlaying);
		Assert.False(element.afterAffectAnim.isPlaying);
		Assert.Equal(20, element.afterAffectAnim.currentFrame);
		Assert.Equal(1, stops);

		// With `pauseOnStop` set, a second full play still raises `onStopEvent` exactly once more.
		element.pauseOnStop = true;
		element.Play();
		EngineHost.RunFor(0.7f);
		Assert.Equal(2, stops);
	}

	[Fact]
	public void AfterEffectElementMadeDuringPlayDrivesTheAnimationItIsGiven()
	{
		GameObject lid = new GameObject("lid");
		AfterEffectAnimation anim = lid.AddComponent<AfterEffectAnimation>();
		anim.totalFrames = 10;
		// The animation gets a step to start up before the element is made from it during play.
		EngineHost.Step();
		AfterEffectElement element = AfterEffectElement.CreateNew("open", anim, 0, 9);
		element.Play();
		EngineHost.RunFor(1f);
		Assert.False(element.isPlaying);
		Assert.Equal(9, anim.currentFrame);
	}

	[Fact]
	public void ElementChainedToAnotherStartsItWhenItStops()
	{
		AfterEffectElement first = Section("first", 0, 5);
		AfterEffectElement second = Section("second", 30, 40);
		first.ChainTo(second);
		// The first section is 5 frames (0.2 s). At 0.1 s it still plays. At 0.4 s it has stopped
		// and the second has run for about 0.2 s, so it is near frame 35.
		EngineHost.Step();

		first.Play();
		EngineHost.RunFor(0.1f);
		Assert.True(first.isPlaying);
		Assert.False(second.isPlaying);

		EngineHost.RunFor(0.3f);
		Assert.False(first.isPlaying);
		Assert.True(second.isPlaying);
		Assert.InRange(second.afterAffectAnim.currentFrame, 30, 40);
	}

	/// <summary>An element that switches on a hidden object when it plays.</summary>
	static SetObjectStateOnPlayElement Shows(GameObject target)
	{
		// The target starts hidden, so its being shown proves the element played.
		target.SetActive(false);
		SetObjectStateOnPlayElement element = new GameObject("show " + target.name).AddComponent<SetObjectStateOnPlayElement>();
		element.objectToChange = target;
		element.activeStateToSetTo = true;
		return element;
	}

	[Fact]
	public void SequencePlaysEachElementAtItsFrameAndSignalsItsEnd()
	{
		GameObject early = new GameObject("early"), late = new GameObject("late");
		Sequence sequence = Sequence.CreateNew("seq");
		sequence.durationInFrames = 12;
		sequence.AddElement(Shows(early), 2);
		sequence.AddElement(Shows(late), 8);
		bool ended = false;
		sequence.OnSequenceEnded += () => ended = true;
		EngineHost.Step();

		// Frame 2 is passed within 0.5 s. Frame 8 falls between 0.5 s and 1.6 s. The 12-frame end
		// falls between 1.6 s and 2.5 s.
		sequence.Play();
		EngineHost.RunFor(0.5f);
		Assert.True(early.activeSelf);
		Assert.False(late.activeSelf);

		EngineHost.RunFor(1.1f);
		Assert.True(late.activeSelf);
		Assert.False(ended);

		EngineHost.RunFor(0.9f);
		Assert.True(ended);
		Assert.False(sequence.IsPlaying);

		// A transition-effect element with no player of its own stops without throwing.
		sequence.AddElement(new GameObject("fx").AddComponent<ParticlePlayerElement>(), 2);
		sequence.StopAll();
	}

	[Fact]
	public void PlaySequenceElementIsPlayingFollowsItsSequence()
	{
		Sequence sequence = Sequence.CreateNew("seq");
		sequence.durationInFrames = 12;
		GameObject player = new GameObject("player");
		// `AddComponent` on an inactive object holds back `Awake` and `OnEnable` until activation,
		// so `sequenceToPlay` is set first.
		player.SetActive(false);
		PlaySequenceElement element = player.AddComponent<PlaySequenceElement>();
		element.sequenceToPlay = sequence;
		player.SetActive(true);
		bool stopped = false;
		element.OnStoppedPlaying.Subscribe(_ => stopped = true);
		EngineHost.Step();

		element.Play();
		EngineHost.Frames(2);
		Assert.True(element.isPlaying);
		// Three seconds is more than the 12-frame sequence needs, so it ends and the element
		// stops.
		EngineHost.RunFor(3f);
		Assert.False(element.isPlaying);
		Assert.True(stopped);
	}

	[Fact]
	public void MouseClickOnPlayElementOnClickPlaysItsElement()
	{
		// The clicks below are given as world points, so a main camera must exist first.
		MainCamera();
		GameObject door = new GameObject("door");
		GameObject button = new GameObject("button");
		button.transform.position = new Vector3(2, 1, 0);
		button.AddComponent<BoxCollider2D>();
		button.AddComponent<PlayElementOnClick>().element = Shows(door);
		EngineHost.Step();

		// A default `BoxCollider2D` is 1 unit wide, so a click 2 units left of the button misses
		// it.
		EngineHost.ClickWorld(new Vector3(0, 1, 0));
		Assert.False(door.activeSelf);
		EngineHost.ClickWorld(new Vector3(2, 1, 0));
		Assert.True(door.activeSelf);

		SlowRotate wheel = Clickable<SendEventOnClick>("wheel", -2, 1).gameObject.AddComponent<SlowRotate>();
		wheel.activateOnStart = false;
		EngineHost.Step();
		// The click on the wheel must start a rotation that was held back at start.
		EngineHost.ClickWorld(new Vector3(-2, 1, 0));
		EngineHost.Step();
		Assert.NotEqual(0f, wheel.transform.eulerAngles.z);

		// A ball dropped 3 m meets the ground at about 7.7 m/s, above the ground's 5.
		GameObject thud = new GameObject("thud"), ground = new GameObject("ground", typeof(BoxCollider2D));
		ground.transform.position = new Vector3(6, -4, 0);
		PlayElementOnCollision onHit = ground.AddComponent<PlayElementOnCollision>();
		onHit.element = Shows(thud);
		onHit.minVelocity = 5;
		// The ball starts 4 units above the ground's centre. The two default colliders' half-sizes
		// take off 1, leaving the 3 m fall.
		new GameObject("ball", typeof(CircleCollider2D), typeof(Rigidbody2D)).transform.position = new Vector3(6, 0, 0);
		EngineHost.RunFor(1f);
		Assert.True(thud.activeSelf);
	}
}
