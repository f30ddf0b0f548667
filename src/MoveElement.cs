/*
 * Each Play shifts transformToMove by deltaVector in world space, so repeated plays add up.
 */
using UnityEngine;

public class MoveElement : Element
{
    public Vector3 deltaVector;
    public Transform transformToMove;

    void Start()
    {

    }

    void Update()
    {
    }

    public override void Play()
    {
        transformToMove.position += deltaVector;
    }
}
