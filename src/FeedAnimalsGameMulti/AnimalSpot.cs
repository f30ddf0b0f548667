/*
 * Reports whether any eat sequence is playing. The list is filled at runtime, is not serialized,
 * and gives false while empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FeedAnimalsGameMulti
{
    public class AnimalSpot : MonoBehaviour
    {
        public Sequence animalMisMatchSequence;

        [System.NonSerialized]
        public List<Sequence> eatSequences = new List<Sequence>();

        public bool IsCurrentlyEating()
        {
            bool isEating = false;
            foreach(Sequence s in eatSequences)
            {
                if (s.IsPlaying)
                {
                    isEating = true;
                    break;
                }
            }
            return isEating;
        }
    }
}
