/*
 * Links a volume slider with the sound-event streams: moving the slider pushes its value to each
 * enabled channel. At start, the slider is set from whatever those streams emit during
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class SliderToSoundEvent : MonoBehaviour {
	public bool sfx, nar, music;
	public Slider slider;

	public void UpdateSnd (float f) {
		if (sfx)
			SoundEvents.instance.volSfx.OnNext(f);
		if (nar)
			SoundEvents.instance.volNarration.OnNext(f);
		if (music)
			SoundEvents.instance.volMusic.OnNext(f);
	}

	void Start () {
		if (sfx)
			SoundEvents.instance.volSfx.Subscribe(f => { slider.value = f; }).Dispose();
		if (nar)
			SoundEvents.instance.volNarration.Subscribe(f => { slider.value = f; }).Dispose();
		if (music)
			SoundEvents.instance.volMusic.Subscribe(f => { slider.value = f; }).Dispose();
	}
}
