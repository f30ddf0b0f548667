/*
 * Stores the position at Start, as world or local according to asLocal, and puts it back when
 * disabled or when ResetPositionNow is called.
 */
using UnityEngine;

public class ResetPositionOnDisable : MonoBehaviour
{
    Vector3 storedPosition;
    bool gotStored;
    public bool asLocal;

    void Start()
    {
        if (asLocal)
            storedPosition = transform.localPosition;
        else
            storedPosition = transform.position;

        gotStored = true;
    }

    void OnDisable()
    {
        if (asLocal)
            transform.localPosition = storedPosition;
        else
            transform.position = storedPosition;
    }

    public void ResetPositionNow()
    {
        // gotStored keeps ResetPositionNow from writing a position before Start has stored one.
        if (gotStored)
        {
            if (asLocal)
                transform.localPosition = storedPosition;
            else
                transform.position = storedPosition;
        }
    }

}
