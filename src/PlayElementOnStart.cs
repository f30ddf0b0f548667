/*
 * Plays elementToPlay each time this component is enabled, not only the first time.
 */
using UnityEngine;

public class PlayElementOnStart : MonoBehaviour
{
    public Element elementToPlay;

    void OnEnable()
    {
        Debug.Log("playing");
        elementToPlay.Play();
    }
}
