/*
 * Plays an Element when a 2D trigger collider is entered, unless it is already playing. The
 * Element defaults to one on this object.
 */
using UnityEngine;

public class PlayElementOnTriggerEnter : ClickableItem
{
    public Element element;

    void Start()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        Debug.Log("collision registered");
        if (!element.isPlaying)
        {
            element.Play();
        }
    }

}
