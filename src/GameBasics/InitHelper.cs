/*
 * Static helpers that find or create a named child under a parent transform and make sure it has
 * the components for a button, an object pool, a button enabler or a button reactor. Each returns
 * the main component so the caller can finish setting it up.
 */
using UnityEngine;
using GameBasics;

namespace GameBasics {
    public class InitHelper : MonoBehaviour
    {
        public static Button InitButton(string name, Transform tparent, Sprite sprite, int spacingCounter)
        {
            Transform t;
            if (tparent.MakeChildIfDoesntExist(name, out t))
            {
                // Offset and scale are set only when MakeChildIfDoesntExist returns true; a
                // spacingCounter of 3 adds (3, 0, -1) to the position.
                t.position += new Vector3(1 * spacingCounter, 0, -1);
                t.localScale = new Vector3(2, 2, 2);
            }

            var but = t.gameObject.EnsureComponentB<Button>();
            var spri = but.gameObject.EnsureComponentB<SpriteRenderer>();
            spri.sprite = sprite;
            but.gameObject.EnsureComponentB<ButtonExpand>();
            but.gameObject.EnsureComponentB<RaiseStringOnButtonMiss>();
            but.gameObject.EnsureComponentB<BoxCollider2D>();

            return but;
        }

        public static GameObjectPool InitObjectPool(string name, Transform tparent)
        {
            var pool = tparent.tMakeChildIfDoesntExist(name).gameObject.EnsureComponentB<GameObjectPool>();
            pool.gameObject.EnsureComponentB<SpawnObjectOnString>();
            // The list is emptied on every call, even for a pool that already existed, so the
            // caller must fill it afterwards.
            pool.objects.Clear();
            return pool;
        }

        public static EnableObjectOnString InitButtonEnabler(GameObject buttonObject, Transform tparent)
        {
            var buttonEnabler = tparent.tMakeChildIfDoesntExist("EnableButtons").gameObject.EnsureComponentB<EnableObjectOnString>();
            buttonEnabler.objectToEnable = buttonObject;
            buttonEnabler.enableString = "EnableButtons";
            buttonEnabler.disableString = "DisableButtons";
            return buttonEnabler;
        }

        public static ButtonReactor InitButtonReactor(string name, Transform tparent)
        {
            var buttonReactor = tparent.tMakeChildIfDoesntExist(name).gameObject.EnsureComponentB<ButtonReactor>();
            buttonReactor.gameObject.EnsureComponentB<RaiseStringOnButtonReact>();
            return buttonReactor;
        }
    }
}
