/*
 * Records which spots are taken, keyed by instance ID, with a transform to activate again when
 * each spot is released; SnapToSpot checks IsTaken to skip occupied spots.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    // utility class, keep track of left spots and take and release them effeciently

    public class SpotToSnapTaken : MonoBehaviour
    {
        Dictionary<int, Transform> spotsTaken = new Dictionary<int, Transform>();
        Dictionary<int, Transform> spotToEnable = new Dictionary<int, Transform>();

        public void ResetTaken()
        {
            // Clears both maps without reactivating any stored objects.
            spotsTaken.Clear();
            spotToEnable.Clear();
        }

        public void TakeSpot(Transform spot, Transform spotToRelease)
        {
            int code = spot.GetInstanceID();
            
            // A spot already taken keeps its first release target; a second TakeSpot is ignored.
            if(!spotsTaken.ContainsKey(code))
            {
                spotsTaken.Add(code, spot);
                spotToEnable.Add(code, spotToRelease);
            }
        }

        public bool IsTaken(Transform spot)
        {
            int code = spot.GetInstanceID();
            return spotsTaken.ContainsKey(code);
        }

        public void ReleaseSpot(Transform spot)
        {
            int code = spot.GetInstanceID();
            if(spotsTaken.ContainsKey(code))
            {
                spotsTaken.Remove(code);
                spotToEnable[code].gameObject.SetActive(true);
                spotToEnable.Remove(code);
            }
        }
    }
}
