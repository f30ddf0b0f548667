/*
 * Plays a SoundElement when narration stops and stops it when narration plays, through the shared
 * narration-state stream.
 */
using UnityEngine;
using uFrame.MVVM.Bindings;
using UniRx;

public class PlaySoundOnNarrationEnded : MonoBehaviour
{

    public SoundElement soundElementToPlay;
    void Awake()
    {
        if (!soundElementToPlay)
            soundElementToPlay = GetComponent<SoundElement>();
    }
    // Use this for initialization
    void Start()
    {
        NarrationEvents.instance.narrationState.Subscribe(val =>
        {
            // Other states, such as Paused, leave the sound untouched.
            if (val == NarrationState.Stopped)
                soundElementToPlay.Play();
            else if (val == NarrationState.Playing)
                soundElementToPlay.Stop();

        }).DisposeWith(gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
