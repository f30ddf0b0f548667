/*
 * Play runs one entry of randomElements, picked uniformly, and skips empty slots.
 */
using UnityEngine;
using System.Collections.Generic;


public class RandomElementElement : Element {

	public List<Element> randomElements = new List<Element>();

    public override void Play()
    {
        // Integer Range excludes its upper bound, so the index runs from 0 to Count-1; the list
        // needs at least one entry.
        int index = UnityEngine.Random.Range(0, randomElements.Count);
        if (randomElements[index])
        {
            randomElements[index].Play();
        }
    }
}
