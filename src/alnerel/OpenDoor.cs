/*
 * Slides two door panels to their target positions over two seconds when the inventory reports the
 * key, and slides them back to their enable-time positions on a level reset. inState records that
 * the door is open, so the reset plays the state-change sound only when the door actually closes.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

namespace alnerel
{
    public class OpenDoor : MonoBehaviour
    {
        public GameObject oneS;
        public GameObject twoS;
        public GameObject oneT;
        public GameObject twoT;

        public PickupInventory inventory;

        Vector2 startOne;
        Vector2 startTwo;

        public bool inState;

        LTDescr A;
        LTDescr B;

		public Element doorStateChange;

        void OnEnable()
        {
            startOne = oneS.transform.position;
            startTwo = twoS.transform.position;

            inventory.gotKey.Subscribe(n =>
            {
                A = LeanTween.move(oneS, oneT.transform.position, 2);
                B = LeanTween.move(twoS, twoT.transform.position, 2);

                inState = true;

				if(doorStateChange != null)
				{
					doorStateChange.Play();
				}
            });

            PickupInventory.resetLvl.Subscribe(_ =>
            {
                if (A != null)
                {
                }

                if(doorStateChange != null && inState)
				{
					doorStateChange.Play();
				}


                inState = false;

                // The return tweens run on every reset, including when the door is already closed.
                LeanTween.move(oneS, startOne, 2);
                LeanTween.move(twoS, startTwo, 2);
            }).DisposeWith(gameObject);
        }
    }


}
