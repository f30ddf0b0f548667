/*
 * Play makes toDisable inactive, or active when enableInstead is set.
 */
using UnityEngine;

public class DisableOnPlayElement : Element
{
    public GameObject toDisable;
    public bool enableInstead;

    public override void Play()
    {
        toDisable.SetActive(enableInstead);
    }
}
