/*
 * Tracks whether a pooled object is free and picks free objects from a pool. Spawn and DeSpawn
 * first notify every registered OnSpawnBehaviour, then flip the available flag and raise the
 * matching event. The static helpers scan a list for entries whose flag is set and return null
 * when none is free.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    /// <summary>
    /// 'Available' objects are not drawn or updated
    /// </summary>
    public class AvailableToSpawn : MonoBehaviour
    {
        public EventDelegate spawnedEvent;
        public EventDelegate despawnedEvent;

        public bool _available = true;


        public bool available
        {
            get
            {
                return _available;
            }
        }

        /// <summary>
        /// Not serialized, so the list starts empty on each run and is filled by components such as
        /// ResetPositionOnDespawn that register themselves at startup.
        /// </summary>
        [System.NonSerialized]
        public List<OnSpawnBehaviour> onSpawnBehaviours = new List<OnSpawnBehaviour>();

        public void Spawn ()
        {

            foreach (var behaviour in onSpawnBehaviours)
			{
				behaviour.OnSpawned();
			}

			_available = false;
            spawnedEvent.Raise();
		}

		public void DeSpawn ()
		{
			foreach (var behaviour in onSpawnBehaviours)
			{
				behaviour.OnDespawned();
			}

			_available = true;
            despawnedEvent.Raise();
		}

		/// <summary>
		/// Each object must carry an AvailableToSpawn component, and list order decides which free
		/// object wins.
		/// </summary>
		public static GameObject GetFirstAvailable (List<GameObject> objects)
		{
			foreach (var obj in objects)
			{
				if (obj.GetComponent<AvailableToSpawn>().available)
				{
					return obj;
				}
			}

			return null;
		}

        public static AvailableToSpawn GetFirstAvailable(List<AvailableToSpawn> objects)
        {
            foreach (var obj in objects)
            {
                if (obj.available)
                {
                    return obj;
                }
            }

            return null;
        }

        /// <summary>
        /// Starting from index, walks the list with CircularNext until it finds a free entry or its
        /// cursor comes back to index. On success, index takes the cursor value CircularNext left;
        /// otherwise it is unchanged. An index outside 0..Count-1, which includes any index into an
        /// empty list, returns null at once.
        /// </summary>
        public static AvailableToSpawn GetNextAvailable(List<AvailableToSpawn> objects, ref int index)
        {
            AvailableToSpawn objTmp;

            var lastIndex = index;
            if (index < objects.Count && index >= 0)
            {
                do
                {
                    objTmp = objects.CircularNext(ref lastIndex);

                    if (objTmp.available == true)
                    {
                        index = lastIndex;
                        return objTmp;
                    }
                }
                while (lastIndex != index);
            }

            return null;
        }

        public static AvailableToSpawn GetRandomAvailable(List<AvailableToSpawn> objects)
        {
            var availableObjs = new List<AvailableToSpawn>();

            foreach (var obj in objects)
            {
                if (obj.available)
                {
                    availableObjs.Add(obj);
                }
            }

            if (availableObjs.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so with 3 free objects
                // the index is 0, 1 or 2, each equally likely.
                int randomIndex = Random.Range(0, availableObjs.Count);
                return availableObjs[randomIndex];
            }
            else
            {
                return null;
            }
        }





    }
}
