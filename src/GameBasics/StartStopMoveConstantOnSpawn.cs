/*
 * Registers with AvailableToSpawn in Awake and toggles the sibling MoveConstant's inert flag,
 * clearing it on spawn and setting it on despawn.
 */
using UnityEngine;

namespace GameBasics
{
    public class StartStopMoveConstantOnSpawn : MonoBehaviour, OnSpawnBehaviour
    {
        private MoveConstant moveConstant;

        void Awake()
        {
            GetComponent<AvailableToSpawn>().onSpawnBehaviours.Add(this);

            moveConstant = GetComponent<MoveConstant>();
        }

        public void OnSpawned()
        {
            moveConstant.inert = false;

        }

        public void OnDespawned()
        {
            moveConstant.inert = true;
        }
    }

}
