/*
 * Holds clips set in the inspector, each paired with a base volume.
 */
using UnityEngine;

public class SoundClipArray : MonoBehaviour {

    public ClipOverride[] clipOverrides;

}

[System.Serializable]
public class ClipOverride
{
    public AudioClip clip;
    public float newBaseVolume=1.0f;

}
