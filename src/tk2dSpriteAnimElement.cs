using UnityEngine;


/// <summary>
/// Passes Element Play and Stop straight to a tk2dSpriteAnimator.
/// </summary>
public class tk2dSpriteAnimElement: Element {

	public tk2dSpriteAnimator anim;
	public override void Play()
	{
		anim.Play();
	}

	public override void Stop()
	{
		anim.Stop();
	}
}
