/*
 * Tests the sound components through shared event buses: narration played on page start, pausing
 * while the menu is open, volume sliders, music ducking, fading and focus recovery. The
 * constructor sets every slider to full and records each narration state and reported narration
 * length into lists, which Dispose unsubscribes. Each test builds its objects, calls Step so their
 * startup runs, then raises events or advances time and checks the audio sources and recorded
 * values.
 */
using System.Collections.Generic;
using boots;
using UniRx;
using UnityEngine;
using Xunit;

public class SoundTests : EngineTest
{
	readonly List<NarrationState> states = new List<NarrationState>();
	readonly List<float> lengths = new List<float>();
	readonly CompositeDisposable watch = new CompositeDisposable();

	public SoundTests()
	{
		// Full sliders make each asserted volume equal the base volume, unless a test moves a
		// slider.
		SoundEvents.instance.volSfx.OnNext(1f);
		SoundEvents.instance.volMusic.OnNext(1f);
		SoundEvents.instance.volNarration.OnNext(1f);
		NarrationEvents.instance.narrationState.Subscribe(s => states.Add(s)).AddTo(watch);
		LanguageEvents.instance.narrationLength.Subscribe(l => lengths.Add(l)).AddTo(watch);
		// Only lengths is cleared, so a value delivered when subscribing is dropped, while states
		// must start empty for the exact-sequence assertions.
		lengths.Clear();
	}

	// The event buses outlive the engine's reset.
	public override void Dispose() { watch.Dispose(); base.Dispose(); }

	/// <summary>
	/// At 44100 samples per second and one channel, a 2 s clip is 88200 samples, so its length in
	/// seconds equals the requested duration.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

	/// <summary>A page's narration object as the scene holds it: English 2 s, Russian 3 s.</summary>
	PlaySoundOnPageStart Narration()
	{
		GameObject go = new GameObject("Narration");
		// The object stays inactive while its fields are set, so the component's Awake runs on
		// activation with the sound type and both clips already in place.
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		PlaySoundOnPageStart narration = go.AddComponent<PlaySoundOnPageStart>();
		narration.soundType = SoundType.Narration;
		narration.EnglishClip = Clip("en", 2f);
		narration.RussianClip = Clip("ru", 3f);
		go.SetActive(true);
		return narration;
	}

	SoundElement Sound(SoundType type, float volume)
	{
		GameObject go = new GameObject("Sound");
		SoundElement sound = go.AddComponent<SoundElement>();
		sound.soundType = type;
		// A looping 10 s clip is still playing at every later check.
		sound.audioSource.clip = Clip("loop", 10f);
		sound.audioSource.loop = true;
		sound.audioSource.volume = volume;
		return sound;
	}

	[Fact]
	public void PageStartPlaysTheChosenLanguageReportsItsLengthAndEndsNarrationWhenTheClipIsOver()
	{
		LanguageEvents.instance.usingLang.OnNext(Lang.Russian);
		PlaySoundOnPageStart narration = Narration();
		AudioSource source = narration.GetComponent<AudioSource>();
		// The step lets the components start before the page start event is raised.
		EngineHost.Step();

		Events.instance.Raise(new PageStartEvent());
		Assert.Same(narration.RussianClip, source.clip);
		Assert.True(source.isPlaying);
		// The Russian clip is 3 s, so the reported length is 3.
		Assert.Equal(new[] { 3f }, lengths);
		Assert.Equal(new[] { NarrationState.Playing }, states);

		// At 2.9 s the 3 s clip is still playing, and at 3.1 s it is over and Stopped has been
		// sent.
		EngineHost.RunFor(2.9f);
		Assert.True(source.isPlaying);
		EngineHost.RunFor(0.2f);
		Assert.False(source.isPlaying);
		Assert.Equal(new[] { NarrationState.Playing, NarrationState.Stopped }, states);
	}

	[Fact]
	public void OpeningTheMenuPausesNarrationAndClosingItGoesOn()
	{
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		PlaySoundOnPageStart narration = Narration();
		AudioSource source = narration.GetComponent<AudioSource>();
		EngineHost.Step();
		Events.instance.Raise(new PageStartEvent());
		EngineHost.RunFor(0.5f);

		MenuEvents.instance.menuOpenState.OnNext(true);
		// Five seconds is longer than the whole clip, yet the source stays paused.
		EngineHost.RunFor(5f);
		Assert.False(source.isPlaying);
		Assert.Equal(NarrationState.Paused, states[states.Count - 1]);

		MenuEvents.instance.menuOpenState.OnNext(false);
		EngineHost.Step();
		Assert.True(source.isPlaying);
		// Playback resumes at 0.5 s, and the reported length becomes the remainder: 2 s minus 0.5
		// s gives 1.5 s.
		Assert.InRange(source.time, 0.5f, 0.55f);
		Assert.InRange(lengths[lengths.Count - 1], 1.49f, 1.51f);
		Assert.Equal(NarrationState.Playing, states[states.Count - 1]);

		// 1.6 s is past the 1.5 s remaining, so narration ends.
		EngineHost.RunFor(1.6f);
		Assert.False(source.isPlaying);
		Assert.Equal(NarrationState.Stopped, states[states.Count - 1]);
	}

	[Fact]
	public void SoundElementVolumeFollowsItsTypeVolumeAndMusicDucksWhileNarrationPlays()
	{
		LanguageEvents.instance.usingLang.OnNext(Lang.English);
		PlaySoundOnPageStart narration = Narration();
		SoundElement sfx = Sound(SoundType.Sfx, 0.8f);
		SoundElement music = Sound(SoundType.Music, 1f);
		music.lowerVolumeDuringNarration = true;
		EngineHost.Step();
		sfx.Play();
		music.Play();

		SoundEvents.instance.volSfx.OnNext(0.5f);
		EngineHost.RunFor(1.1f);
		// Base volume 0.8 times slider 0.5 gives 0.4.
		Assert.Equal(0.4f, sfx.audioSource.volume, 3);
		// Played again with a fading stop, it keeps its base volume times the slider.
		sfx.fadeOnStop = true;
		sfx.Play();
		Assert.Equal(0.4f, sfx.audioSource.volume, 3);

		Events.instance.Raise(new PageStartEvent());
		EngineHost.Step();
		// With narration playing, the music at base 1 is lowered to 0.4.
		Assert.Equal(0.4f, music.audioSource.volume, 3);

		EngineHost.RunFor(3.2f);
		Assert.Equal(NarrationState.Stopped, states[states.Count - 1]);
		Assert.Equal(1f, music.audioSource.volume, 3);
		Assert.True(music.audioSource.isPlaying);

		// Pushing Playing onto the bus alone lowers the music again, so the lowering follows the
		// bus state rather than the narration object.
		NarrationEvents.instance.narrationState.OnNext(NarrationState.Playing);
		EngineHost.Step();
		Assert.Equal(0.4f, music.audioSource.volume, 3);

		SoundEvents.instance.volMusic.OnNext(0.25f);
		EngineHost.RunFor(1.1f);
		// The music slider leaves the effect's volume at 0.4.
		Assert.Equal(0.4f, sfx.audioSource.volume, 3);
	}

	[Fact]
	public void FadeOutSoundElementBringsTheVolumeDownToZeroOverItsTime()
	{
		SoundElement sound = Sound(SoundType.Sfx, 1f);
		FadeOutSoundElement fade = sound.gameObject.AddComponent<FadeOutSoundElement>();
		fade.soundElementToFadeOut = sound;
		EngineHost.Step();
		sound.Play();
		EngineHost.RunFor(1.1f);
		Assert.Equal(1f, sound.audioSource.volume, 3);

		fade.Play();
		EngineHost.RunFor(0.45f);
		// The volume is between 0.4 and 0.6 after 0.45 s and reaches 0 by 0.95 s, yet the source
		// keeps playing.
		Assert.InRange(sound.audioSource.volume, 0.4f, 0.6f);
		EngineHost.RunFor(0.5f);
		Assert.Equal(0f, sound.audioSource.volume);
		Assert.True(sound.audioSource.isPlaying);
	}

	[Fact]
	public void WhenTheFocusComesBackALoopingSoundStartsAgainAndAOneShotGoesOn()
	{
		SoundElement loop = Sound(SoundType.Music, 1f);
		SoundElement once = Sound(SoundType.Sfx, 1f);
		// Only this source stops looping, so the focus change treats the two differently.
		once.audioSource.loop = false;
		EngineHost.Step();
		loop.Play();
		once.Play();
		EngineHost.RunFor(2f);

		EngineHost.SetFocus(false);
		EngineHost.SetFocus(true);
		EngineHost.Step();
		Assert.True(loop.audioSource.isPlaying);
		Assert.InRange(loop.audioSource.time, 0f, 0.1f);
		Assert.True(once.audioSource.isPlaying);
		Assert.InRange(once.audioSource.time, 1.9f, 2.1f);
	}
}
