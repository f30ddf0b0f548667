/*
 * Play raises a PageStartEvent on demand, so listeners such as PlayElementOnPageStart fire.
 */
using UnityEngine;

public class ExtraPageStartEventElement : Element
{
    void Start()
    {
        
    }

    void Update()
    {

    }

    public override void Play()
    {
        Events.instance.Raise(new PageStartEvent());
    }
}
