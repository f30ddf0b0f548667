/*
 * Plays an expand animation whenever its Button reports a press. In play mode, Awake caches the
 * Button and prepares the Animation; OnEnable then subscribes Play to buttonPressedEvent and
 * OnDisable removes it. The init flag lets the same setup run once from the editor.
 */
using UnityEngine;

namespace GameBasics
{
    [ExecuteInEditMode]
    public class ButtonExpand : MonoBehaviour
    {
        /// <summary>
        /// Static, so the clip is loaded from Resources once and shared by every instance.
        /// </summary>
        public static AnimationClip buttonExpandClip;
        public bool init;

        /// <summary>
        /// Not serialized, so it is null until Init runs, and Play depends on Init having run
        /// first.
        /// </summary>
        [System.NonSerialized]
        public Animation cachedAnimation;

        void Awake()
        {
            if (Application.isPlaying)
            {

                button = GetComponent<Button>();
                Init();
            }

        }

        Button button;


        void Update()
        {
            if (init)
            {
                Init();

                init = false;
            }
        }

        void OnEnable()
        {

            if (Application.isPlaying && button)
            {
                button.buttonPressedEvent += Play;
            }

        }

        void OnDisable()
        {

            if (Application.isPlaying && button) {
                button.buttonPressedEvent -= Play;
            }
        }

        public void Play()
        {
            cachedAnimation.Play();
        }

        void Init()
        {
            if (buttonExpandClip == null)
            {
                buttonExpandClip = Resources.Load("ButtonExpand") as AnimationClip;
            }

            cachedAnimation = GetComponent<Animation>();
            if (cachedAnimation == null)
            {
                cachedAnimation = gameObject.EnsureComponentB<Animation>();
            }
            cachedAnimation.clip = buttonExpandClip;





            // Checking by name keeps repeated Init calls from adding the clip again.
            if (!cachedAnimation.GetClip(buttonExpandClip.name))
            {
                cachedAnimation.AddClip(buttonExpandClip, buttonExpandClip.name);
            }

        }
    }

}
