/*
 * Checks the event buses. `Events` delivers typed events only to listeners of that type.
 * `StringEvents` carries named strings with arguments, which `EventTranslator` rules turn into
 * other names. Other checks cover a component that toggles its object on strings, and a
 * `TimeCounter` driven by `TimePulse`.
 */
using System.Collections.Generic;
using GameBasics;
using UnityEngine;
using Xunit;

public class EventsTests : EngineTest
{
	[Fact]
	public void EventsListenerGetsItsOwnTypeOnlyAndStopsAfterRemoveListener()
	{
		List<GameEventType> heard = new List<GameEventType>();
		Events.EventDelegate<GenericGameEvent> listener = e => heard.Add(e.type);
		Events.instance.AddListener(listener);

		Events.instance.Raise(new GenericGameEvent { type = GameEventType.OtherA });
		// A listener of `GenericGameEvent` does not hear a `PageStartEvent`.
		Events.instance.Raise(new PageStartEvent());
		Assert.Equal(new[] { GameEventType.OtherA }, heard);

		Events.instance.RemoveListener(listener);
		Events.instance.Raise(new GenericGameEvent { type = GameEventType.Disappear });
		Assert.Equal(new[] { GameEventType.OtherA }, heard);
	}

	[Fact]
	public void StringRaisedThroughTranslatorRuleReachesTheTranslatedKey()
	{
		GameObject go = new GameObject("translator");
		EventTranslator translator = go.AddComponent<EventTranslator>();
		translator.eventSets.Add(new TranslationSet("Door knocked", "Open door", "from rule"));
		List<object> opened = new List<object>();
		SubscriptionPack pack = new SubscriptionPack();
		pack.Add("Open door", args => opened.Add(args));
		// The translator gets a step to start up before anything is raised.
		EngineHost.Step();

		StringEvents.instance.Raise("Door knocked", "from raise");
		// The handler gets the rule's own argument, not the one passed to `Raise`.
		Assert.Equal(new object[] { "from rule" }, opened);

		// Unhooks and switches the translator off so neither outlives the test.
		pack.Clear();
		go.SetActive(false);
	}

	[Fact]
	public void EnableObjectOnStringWithoutTargetSwitchesItsOwnObjectOffAndOnAgain()
	{
		GameObject banner = new GameObject("banner");
		// The strings are set while the object is inactive, before the component's `Awake` and
		// `OnEnable` run.
		banner.SetActive(false);
		EnableObjectOnString toggle = banner.AddComponent<EnableObjectOnString>();
		toggle.enableString = "Show banner";
		toggle.disableString = "Hide banner";
		banner.SetActive(true);

		StringEvents.instance.Raise("Hide banner");
		Assert.False(banner.activeSelf);
		// With no target the component acts on its own object, and it still hears the show string
		// while inactive.
		StringEvents.instance.Raise("Show banner");
		Assert.True(banner.activeSelf);

		Object.Destroy(banner);
		EngineHost.Step();
	}

	[Fact]
	public void TimeCounterActionFiresAfterItsDelayAsFramesPass()
	{
		new GameObject("pulse").AddComponent<TimePulse>();
		TimeCounter counter = new TimeCounter();
		int fired = 0;
		counter.AddActionReletive(0.5f, () => fired++);

		// 0.45 s in 0.05 s steps stays short of the 0.5 s delay. The next 0.1 s passes it, and a
		// further second shows the action fires only once.
		EngineHost.RunFor(0.45f, 0.05f);
		Assert.Equal(0, fired);
		EngineHost.RunFor(0.1f, 0.05f);
		Assert.Equal(1, fired);
		EngineHost.RunFor(1f, 0.05f);
		Assert.Equal(1, fired);
	}
}
