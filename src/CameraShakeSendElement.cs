/*
 * Play raises a CameraShakeEvent, which every enabled CameraShakeReciever answers.
 */
using UnityEngine;

public class CameraShakeSendElement : Element
{
    public override void Play()
    {
        Events.instance.Raise(new CameraShakeEvent());
    }
}
