using UnityEngine;

/// <summary>
/// attach to animatables for if OnEnable loop or play on start
/// </summary>
public class LoopAnimation : MonoBehaviour
{
    /// <summary>
    /// Forces the attached animation to loop and starts it once at Start.
    /// </summary>
    private Animation animation;

    void Start()
    {
        animation = GetComponent<Animation>();

        if(animation != null)
        {
            animation.wrapMode = WrapMode.Loop;
            animation.Play();
        }
    }

    void Update()
    {

    }
}
