using UnityEngine;

/// <summary>
/// Sits on a narration object; SoundAdder and PlaySoundOnPageStart add it.
/// </summary>
[ExecuteInEditMode]
public class DetectAudioLenght : MonoBehaviour
{
}
