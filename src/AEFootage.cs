using UnityEngine;

/// <summary>
/// One footage layer of an AfterEffectAnimation; the animation sets its opacity on every frame it draws.
/// </summary>
public class AEFootage : MonoBehaviour
{
    public float opacity = 1f;
}
