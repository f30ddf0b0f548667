/*
 * Mirrors narration state on a sprite and toggles it on click: the subscription sets the sprite
 * and local flag, and a click pushes the opposite state into the same stream.
 */
using UnityEngine;
using System;

using UniRx;
using uFrame.MVVM.Bindings;

public class PausePlayButton : MonoBehaviour {

	bool narrationPlaying;
	SpriteRenderer spriteRenderer;
	
	public Sprite pauseSprite, playSprite;
	
	// Use this for initialization
	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();
		if(spriteRenderer == null)
		{
			Debug.LogError ("PausePlayButton needs spriteRenderer");
		}
		global::NarrationEvents.instance.narrationState.Subscribe(l=>OnNarrationChanged(l)).DisposeWith(gameObject);
	}
	
	void OnNarrationChanged(NarrationState state)
	{
		if(state == NarrationState.Playing)
		{
			spriteRenderer.sprite = pauseSprite;
			narrationPlaying = true;
		}
		else
		{
			// Any state other than Playing shows the play sprite and counts as not playing.
			spriteRenderer.sprite = playSprite;
			narrationPlaying = false;
		}
	}
	
	void OnMouseDown()
	{
		if(narrationPlaying)
		{
			NarrationEvents.instance.narrationState.OnNext(NarrationState.Stopped);
		}
		else
		{
			NarrationEvents.instance.narrationState.OnNext(NarrationState.Playing);
		}
	}
}
