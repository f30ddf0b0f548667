/*
 * Plays an Element when a 2D collision is faster than minVelocity. It ignores objects tagged
 * tinyobject or ceiling, and any hit while the Element is already playing.
 */
using UnityEngine;

public class PlayElementOnCollision : MonoBehaviour
{
    public Element element;
    public float minVelocity = 1;

    void Start()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (!element.isPlaying)
        {
            if (coll.relativeVelocity.magnitude > minVelocity && coll.gameObject.tag != "tinyobject" && coll.gameObject.tag != "ceiling")
            {
                element.Play();
            }
        }
    }
}
