/*
 * Play enables an Animator and sets a trigger, a float, or both, all under the same variableName.
 * stopOnStart keeps the Animator disabled from Start until the first Play. DoPlay exposes Play as
 * a plain public method.
 */
using Invert.uFrame.Editor;
using UnityEngine;

public class MechanimElement : Element
{
    public Animator animToRun;

    public bool useTrigger;
    public string variableName;

    public bool useFloat;
    public float floatVal;

    public bool stopOnStart;

    void Start()
    {
        if (stopOnStart)
        {
            animToRun.enabled = false;
        }
    }

    public override void Play()
    {
        animToRun.enabled = true;

        if (useTrigger)
        {
            animToRun.SetTrigger(variableName);
        }

        if (useFloat)
        {
            animToRun.SetFloat(variableName, floatVal);
        }
    }

    public void DoPlay()
    {
        Play();
    }
}
