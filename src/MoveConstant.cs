/*
 * Moves the transform by moveVector per second unless inert, and holds still while a set
 * moveWithBackground is not playing; the default (-4, 0, 0) moves it four units per second along
 * negative x.
 */
using UnityEngine;
using System;

public class MoveConstant : MonoBehaviour
{
    public Vector3 moveVector = new Vector3(-4, 0, 0);
    [NonSerialized]
    public Transform myTransform;
    public bool inert;
    public NativeAnimElement moveWithBackground;
    void Awake()
    {
        this.myTransform = this.transform;
    }

    void Update()
    {
        if(moveWithBackground != null && !moveWithBackground.isPlaying)
            return;

        if (!this.inert)
            this.myTransform.position += this.moveVector * Time.deltaTime;
    }

}
