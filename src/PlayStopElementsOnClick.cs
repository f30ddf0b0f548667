/*
 * Stops one list of Elements and then plays another when this object's collider is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayStopElementsOnClick : MonoBehaviour
{

    public List<Element> elementsToStop = new List<Element>();
    public List<Element> elementsToPlay = new List<Element>();
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        // Stops run before plays, so an element in both lists ends up playing.
        foreach (var item in elementsToStop)
        {
            item.Stop();
        }
        foreach (var item in elementsToPlay)
        {
            item.Play();
        }

   

    }
}
