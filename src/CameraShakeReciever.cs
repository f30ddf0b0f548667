/*
 * Plays this object's Animation whenever a CameraShakeEvent is raised, and listens only while
 * enabled. CameraShakeEvent carries no data, so raising it is the whole signal.
 */
using UnityEngine;

public class CameraShakeReciever : MonoBehaviour
{
    Animation cachedAnimation;

    void Awake()
    {
        cachedAnimation = GetComponent<Animation>();
    }

    void OnEnable()
    {
        Events.instance.AddListener<CameraShakeEvent>(OnCameraShake);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<CameraShakeEvent>(OnCameraShake);
    }
    void OnCameraShake(CameraShakeEvent e)
    {
        cachedAnimation.Play();
    }

}


public class CameraShakeEvent : GameEvent
{
}
