/*
 * Registers with this object's AvailableToSpawn at Start and, on every despawn, moves the object
 * back to the position it had at Start.
 */
using UnityEngine;

namespace GameBasics
{
    public class ResetPositionOnDespawn : MonoBehaviour, OnSpawnBehaviour
    {
        Vector3 storedPosition;

        void Start()
        {
            this.GetComponent<AvailableToSpawn>().onSpawnBehaviours.Add(this);
            storedPosition = transform.position;
        }

        public void OnSpawned()
        {
        }

        public void OnDespawned()
        {
            transform.position = storedPosition;
        }
    }

}
