/*
 * Play sets objectToChange active or inactive according to activeStateToSetTo.
 */
using UnityEngine;

public class SetObjectStateOnPlayElement : Element
{

    public GameObject objectToChange;
    public bool activeStateToSetTo = false;


    public override void Play()
    {
        objectToChange.SetActive(activeStateToSetTo);        
    }
}
