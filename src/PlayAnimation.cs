using UnityEngine;
/*
     just plays an animation, which exists in a different GO.
*/

public class PlayAnimation : MonoBehaviour
{
    public string animName;
    public Animator ani;

    /// <summary>
    /// Not called here; meant for animation events or SendMessage by name.
    /// </summary>
    void SetTrue()
    {
        ani.SetBool(animName, true);
    }

    void SetFalse()
    {
        ani.SetBool(animName, false);
    }
}
