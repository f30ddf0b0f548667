/*
 * Play switches on a DragWithMouse component. Awake takes it from this object if none is assigned.
 */
using GameBasics;
using UnityEngine;

public class EnableDragWithMouseElement : Element
{
    public DragWithMouse dragWithMouse;

    void Awake()
    {
        if (dragWithMouse == null)
        {
            dragWithMouse = GetComponent<DragWithMouse>();
        }
    }

    public override void Play()
    {
        dragWithMouse.enabled = true;
    }
}
