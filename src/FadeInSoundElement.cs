using UnityEngine;

/// <summary>
/// Doesn't Fade out the original source in any way!
/// </summary>
public class FadeInSoundElement : Element {

	public SoundElement soundElementToFadeIn;
	
	void Awake ()
	{
		// Falls back to a SoundElement on this object if none is assigned.
		if (!soundElementToFadeIn)
			soundElementToFadeIn = GetComponent<SoundElement>();
	}

	
	public override void Play()
	{
		soundElementToFadeIn.Play();
		soundElementToFadeIn.ProperFadeIn();
	}
}
