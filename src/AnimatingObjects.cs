/*
 * Cycles through a list of objects, showing one at a time: Start hides them all and shows the
 * first, then Process swaps to the next one every second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimatingObjects : MonoBehaviour
{
    public List<GameObject> objectsToUse = new List<GameObject>();

    int idx;
    int total {
        get { return objectsToUse.Count; }
    }

    /// <summary>
    /// Each read stores its result in last, which Process hides on its next pass.
    /// </summary>
    GameObject next
    {
        get
        {
            if (total == 0) return null;
            var value = objectsToUse.CircularNext(ref idx);
            last = value;
            return value;
        }
    }

    GameObject last;
    void Start()
    {
        
        foreach(var obj in objectsToUse)
        {
            obj.SetActive(false);
        }

        // With an empty list, nothing is shown and the coroutine never starts.
        if (total == 0) return;

        next.SetActive(true);

        StartCoroutine(Process());
    }

    IEnumerator Process()
    {
        while(true)
        {
            last.SetActive(false);
            next.SetActive(true);

            yield return new WaitForSeconds(1);
        }
    }
}
