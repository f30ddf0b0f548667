/*
 * A pickup that sets the matching flag on the PickupInventory when a non-Enemy collider enters it,
 * then hides itself by disabling its renderer and collider and shows its particle effect. A level
 * reset from PickupInventory.resetLvl restores it and hides the particles.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

namespace alnerel
{
    public class Item : MonoBehaviour
    {
        public PickupInventory inventory;
        public ItemType type;
        public enum ItemType { key, slow, spawn }

        public ParticleSystem particles;

        void OnEnable()
        {
            // Each enable adds a new subscription, disposed when the item is destroyed.
            PickupInventory.resetLvl.Subscribe(_ =>
            {
                Set(true);
                particles.gameObject.SetActive(false);
            }).DisposeWith(gameObject);
        }

        /// <summary>
        /// Only Enemy is excluded, so any other tagged collider, not just the player, picks the
        /// item up.
        /// </summary>
        void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag == "Enemy")
                return;

            if (type == ItemType.key)
            {
                inventory.keyPicked = true;
            }

            if (type == ItemType.slow)
            {
                inventory.slowPicked = true;
            }

            if (type == ItemType.spawn)
            {
                inventory.spawnerPicked = true;
            }

            particles.gameObject.SetActive(true);
            Set(false);
        }

        void Set(bool b)
        {
            GetComponent<MeshRenderer>().enabled = b;
            GetComponent<BoxCollider2D>().enabled = b;
        }

    }

}
