/*
 * Lazily created singleton holding the sfx, narration and music volumes as BehaviorSubjects. The
 * values are read from PlayerPrefs once the SoundInited flag is 1, and default to 1 otherwise.
 * Every value pushed, including the initial one on subscription, is written back.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Services;
public class SoundEvents
{
    static SoundEvents _inst;

    public BehaviorSubject<float> volSfx;
    public BehaviorSubject<float> volNarration;
    public BehaviorSubject<float> volMusic;

    public SoundEvents()
    {
        int inittedVal = PlayerPrefs.GetInt("SoundInited", 0); 
        float getSfx, getMusic, getNarration;
        if (inittedVal == 1)
        {
           // GetFloat returns 0 for a key that is absent.
           getSfx = PlayerPrefs.GetFloat("sfxVolume");
           getNarration = PlayerPrefs.GetFloat("narrationVolume");
           getMusic = PlayerPrefs.GetFloat("musicVolume");
        }
        else
        {
            getSfx = getNarration = getMusic = 1;
        }

        Debug.Log("SOOUNDSS: " + getSfx);
        volSfx = new BehaviorSubject<float>(getSfx);
        volNarration = new BehaviorSubject<float>(getNarration);
        volMusic = new BehaviorSubject<float>(getMusic);

        volSfx.Subscribe(v =>
        {
            PlayerPrefs.SetFloat("sfxVolume", v);
        });

        volNarration.Subscribe(v =>
        {
            PlayerPrefs.SetFloat("narrationVolume", v);
        });

        volMusic.Subscribe(v =>
        {
            PlayerPrefs.SetFloat("musicVolume", v);
        });

        // Set after the values are saved, so later constructions load the stored volumes.
        PlayerPrefs.SetInt("SoundInited", 1);
    }




    public static SoundEvents instance { get { if (_inst == null) _inst = new SoundEvents(); return _inst; } }

    
}
