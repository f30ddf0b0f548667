/*
 * Plays an Element on each PageStartEvent raised while this component is enabled, skipping it if
 * the Element is still playing. It can also switch on the Element's mouseHeldDownLoop.
 */
using Invert.uFrame.Editor;
using UnityEngine;

public class PlayElementOnPageStart : ClickableItem
{
    public Element element;
    public bool loopWhenMouseHeldDown;


    void Awake()
    {
        if (!element)
            element = gameObject.GetComponent(typeof(Element)) as Element;
    }

    void OnEnable()
    {
        Events.instance.AddListener<PageStartEvent>(OnPageStart);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<PageStartEvent>(OnPageStart);
    }

    public void OnPageStart(PageStartEvent e)
    {
        // The null check covers an object where Awake's lookup found no Element.
        if (element != null && !element.isPlaying)
        {
            element.Play();

            if (loopWhenMouseHeldDown)
            {
                element.mouseHeldDownLoop = true;
            }


        }
    }

}
