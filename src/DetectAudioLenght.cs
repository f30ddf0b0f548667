using UnityEngine;

/// <summary>
/// Sits on a narration object and shows the length in seconds of the clip its AudioSource holds,
/// kept current in the editor too as clips are swapped by language.
/// </summary>
[ExecuteInEditMode]
public class DetectAudioLenght : MonoBehaviour
{
    public float audioLength;

    void Update()
    {
        AudioSource source = GetComponent<AudioSource>();
        audioLength = source != null && source.clip != null ? source.clip.length : 0f;
    }
}
