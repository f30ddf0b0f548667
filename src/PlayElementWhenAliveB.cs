/*
 * Plays the directly referenced elementToPlay each time this component is enabled.
 */
using UnityEngine;

public class PlayElementWhenAliveB : MonoBehaviour
{
    public Element elementToPlay;

    void OnEnable()
    {
        Debug.Log("playing");
        elementToPlay.Play();
    }

}
