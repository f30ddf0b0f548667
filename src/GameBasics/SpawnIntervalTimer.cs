/*
 * Activates objects from a GameObjectPool at random intervals between minIntervalTime and
 * maxIntervalTime, taking either a random inactive one or the next one in order. When
 * turnOnAndOffWithString is set, it starts switched off and follows the on and off string events
 * while enabled. Optionally, each spawned object is moved to spawnLocation first.
 */
using UnityEngine;
using GameBasics;

namespace GameBasics {
    // when on, spawns a gameobject every time interval
    public class SpawnIntervalTimer : MonoBehaviour
    {
        public GameObjectPool objectPool;

        public float minIntervalTime = 2; // in seconds
        public float maxIntervalTime = 2; // in seconds
                                          // if false, makes the spawnable object pull from a list, not random
        public bool randomObject = true;

        public bool useSpawnLocation;
        public Transform spawnLocation;

        public bool turnOnAndOffWithString;
        public string onString = "TurnOnSpawner";
        public string offString = "TurnOffSpawner";
        private bool turnedOff;

        int index;
        float timer;
        void Awake()
        {
            if (this.turnOnAndOffWithString)
                this.turnedOff = true;
        }

        void OnEnable()
        {
            // A fresh interval is drawn on every enable, so re-enabling restarts the countdown.
            timer = this.GetIntervalTime();
            if (this.turnOnAndOffWithString)
            {
                StringEvents.instance.AddListener(onString, this.TurnOn);
                StringEvents.instance.AddListener(offString, this.TurnOff);
            }
        }

        void OnDisable()
        {
            if (this.turnOnAndOffWithString)
            {
                StringEvents.instance.RemoveListener(onString, this.TurnOn);
                StringEvents.instance.RemoveListener(offString, this.TurnOff);
            }
        }

        void Update()
        {
            if (!this.turnedOff)
            {
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    GameObject go;
                    if (this.randomObject)
                        go = objectPool.GetRandomDisabled();
                    else
                        go = objectPool.GetNextDisabled(ref index);

                    // The timer is reset only after a spawn; while the pool has no inactive
                    // object, the timer stays below zero and a spawn is tried every frame.
                    if (go != null)
                    {
                        if (this.useSpawnLocation)
                        {
                            go.transform.position = this.spawnLocation.position;
                        }
                        go.SetActive(true);
                        timer = this.GetIntervalTime();
                    }
                }
            }
        }

        private void TurnOn(object args)
        {
            Debug.Log("Turned On");
            this.turnedOff = false;
        }

        private void TurnOff(object args)
        {
            this.turnedOff = true;
        }

        private float GetIntervalTime()
        {
            // The float Random.Range includes both ends, so the defaults of 2 and 2 give a fixed
            // two-second gap.
            return Random.Range(this.minIntervalTime, this.maxIntervalTime);
        }
    }
}
