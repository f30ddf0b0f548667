/*
 * Turns clips dropped into its fields into child sound objects, also in the editor: each Update
 * handles every non-null field and clears it, so each assignment is processed once. Narration
 * clips go to one Narration child, reused or created, that plays through PlaySoundOnPageStart.
 * Background sound and music become looping elements played at page start, and a normal sound
 * becomes a plain Sfx element. The static helpers build the named child with a SoundElement and
 * set its AudioSource clip.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundAdder : MonoBehaviour 
{
	public AudioClip addEnglishNarration;
	public AudioClip addRussianNarration;
	public bool justForSpacing_;
	public AudioClip addBackgroundSound;
	public bool justForSpacing__;
	public AudioClip addBackgroundMusic;
	public bool justForSpacing___;
	public AudioClip addNormalSound;

	void Update()
	{
		if(addEnglishNarration != null)
		{
			// Reuses a direct child named Narration, so one child holds both languages' clips.
			Transform narration = transform.FindChild("Narration");

			if (narration == null)
			{
				narration = MakeNewNarration();
			}
			narration.GetComponent<PlaySoundOnPageStart>().EnglishClip = addEnglishNarration;
			narration.GetComponent<PlaySoundOnPageStart>().EnglishVolume = 1;
			addEnglishNarration = null;
		}

		if(addRussianNarration != null)
		{
			Transform narration = transform.FindChild("Narration");
			
			if (narration == null)
			{
				narration = MakeNewNarration();
			}
			narration.GetComponent<PlaySoundOnPageStart>().RussianClip = addRussianNarration;
			narration.GetComponent<PlaySoundOnPageStart>().RussianVolume = 1;
			addRussianNarration = null;
		}

		if(addBackgroundSound != null)
		{
			Transform sound = MakeSoundElementWithName(addBackgroundSound, this.transform);
			sound.GetComponent<AudioSource>().playOnAwake = false;
			sound.GetComponent<AudioSource>().loop = true;
			sound.GetComponent<AudioSource>().volume = 0.57f;
			sound.GetComponent<SoundElement>().soundType = SoundType.Sfx;
			sound.gameObject.AddComponent<PlayElementOnPageStart>();
			// Keeps the first 4 characters of the generated name; e.g. clip "rainfall" gives
			// "rainfaSound", then "rainBackgroundSound". The generated name always ends in
			// "Sound", so it is long enough.
			sound.name = sound.name.Substring(0,4) + "BackgroundSound";
			addBackgroundSound = null;
		}

		if(addBackgroundMusic != null)
		{
			Transform sound = MakeSoundElementWithName(addBackgroundMusic, this.transform);
			sound.GetComponent<AudioSource>().playOnAwake = false;
			sound.GetComponent<AudioSource>().loop = true;
			sound.GetComponent<AudioSource>().volume = 0.5f;
			sound.GetComponent<SoundElement>().soundType = SoundType.Music;
			sound.gameObject.AddComponent<PlayElementOnPageStart>();
			sound.name = sound.name.Substring(0,4) + "Music";
			addBackgroundMusic = null;
		}

		if(addNormalSound != null )
		{
			Transform sound = MakeSoundElementWithName(addNormalSound, this.transform);
			sound.GetComponent<SoundElement>().soundType = SoundType.Sfx;
			addNormalSound = null;
		}
	}

	Transform MakeNewNarration()
	{
		Transform narr = new GameObject("Narration").transform;
		narr.parent = this.transform;
		narr.gameObject.AddComponent<AudioSource>();

		PlaySoundOnPageStart playComponent = narr.gameObject.AddComponent<PlaySoundOnPageStart>();
		playComponent.soundType = SoundType.Narration;


		narr.GetComponent<AudioSource>().playOnAwake = false;
		narr.gameObject.AddComponent<DetectAudioLenght>();
		return narr;
	}

	public static Transform MakeSoundElementWithName(AudioClip sound, Transform parentTranform)
	{
		string name = string.Empty;
		// Clip names over 6 characters are cut to 6; e.g. "thunder" gives "thundeSound" and "door"
		// gives "doorSound".
		if (sound.name.Length > 6)
		{
			name = sound.name.Substring(0,6)+"Sound";
		}
		else
		{
			name = sound.name + "Sound";
		}
		Transform s = new GameObject(name).transform;

		s.parent = parentTranform;
		var newSoundComponent = s.gameObject.AddComponent<SoundElement>();

		// No AudioSource is added here; this is whatever one the object has once SoundElement is
		// added.
		var source = s.GetComponent<AudioSource>();
        source.clip = sound;
        source.playOnAwake = false;

		return s;
	}

	/// <summary>
	/// Names the child from the given base name, without the 6-character cut.
	/// </summary>
	public static Transform MakeSoundElementWithName(string basename, AudioClip sound, Transform parentTranform)
	{
		string name = string.Empty;
		name = basename + "Sound";

		Transform s = new GameObject(name).transform;
		
		s.parent = parentTranform;
		var newSoundComponent = s.gameObject.AddComponent<SoundElement>();
		AudioSource soucre = s.GetComponent<AudioSource>();
		soucre.clip = sound;
		soucre.playOnAwake = false;
		
		return s;
	}
}
