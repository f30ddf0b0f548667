// Stand-in for 2D Toolkit (tk2d, outside library): only the members src/ calls. Sprite animation clips run on the engine's frames.
using System;
using UnityEngine;

/// <summary>A sprite animation clip: its frames play at fps; a clip that doesn't loop completes after its last frame.</summary>
[Serializable]
public class tk2dSpriteAnimationClip
{
	public string name = "clip";
	public float fps = 30f;
	public int frameCount = 1;
	public bool loop;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip DefaultClip = new tk2dSpriteAnimationClip();
	public tk2dSpriteAnimationClip CurrentClip;
	float clipTime;
	bool playing;

	/// <summary>Raised when a clip that doesn't loop has shown its last frame.</summary>
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	public bool Playing { get { return playing; } }

	/// <summary>Plays the default clip from its first frame.</summary>
	public void Play()
	{
		CurrentClip = DefaultClip;
		clipTime = 0f;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	void Update()
	{
		if (!playing || CurrentClip == null) return;
		clipTime += Time.deltaTime * CurrentClip.fps;
		int frames = Math.Max(1, CurrentClip.frameCount);
		if (CurrentClip.loop) return;
		if (clipTime >= frames)
		{
			playing = false;
			if (AnimationCompleted != null) AnimationCompleted(this, CurrentClip);
		}
	}
}
