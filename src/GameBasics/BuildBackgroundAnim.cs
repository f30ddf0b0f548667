/*
 * Attaches and configures a looping background animation clip from Resources. It runs in the
 * editor or at runtime when the init flag is ticked; Update runs the setup once and then clears
 * the flag.
 */
using UnityEngine;

namespace GameBasics
{
    [ExecuteInEditMode]
    public class BuildBackgroundAnim : MonoBehaviour
    {
        public bool init;

        void Start()
        {
        }

        void Update()
        {
            if (init)
            {
                Init();

                init = false;
            }
        }

        void Init()
        {
            AnimationClip backgroundClip = Resources.Load("BackgroundAnim") as AnimationClip;

            Animation anim = GetComponent<Animation>();
            if (anim == null)
            {
                anim = gameObject.AddComponent<Animation>();
            }
            anim.clip = backgroundClip;

            // Checking by name keeps repeated runs from adding the clip twice. The BackgroundAnim
            // resource must exist, because its name is read here.
            if (!anim.GetClip(backgroundClip.name))
            {
                anim.AddClip(backgroundClip, backgroundClip.name);
            }

            NativeAnimElement element = gameObject.EnsureComponentB<NativeAnimElement>();
            element.clipOverride = backgroundClip;
            element.loop = true;
        }
    }

}
