/*
 * Plays an Element on mouse down, records the hit with InteractRegister, and can keep the
 * Element's mouseHeldDownLoop set until mouse up.
 */
using UnityEngine;

public class PlayElementOnClick : ClickableItem
{
    public Element element;
    public bool loopWhenMouseHeldDown;
    public bool playOnlyOnce;
    private bool played;

    void Start()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;
    }

    public void OnMouseUp()
    {
        if (loopWhenMouseHeldDown)
        {
            element.mouseHeldDownLoop = false;
        }
    }

    public void OnMouseDown()
    {
        // Clicks while the Element is playing are ignored and don't count toward playOnlyOnce.
        if (!element.isPlaying)
        {
            if (playOnlyOnce && played)
            {
                return;
            }
            played = true;

            InteractRegister.Hit(gameObject.name);

            element.Play();
            if (loopWhenMouseHeldDown)
            {
                element.mouseHeldDownLoop = true;
            }
        }
    }
}
