/*
 * Plays the attached sequence and sends this obstacle's type by message to an ObstacleHit method
 * on this object or an ancestor.
 */
using TMPro;
using UnityEngine;

namespace alnerel
{
    public class Obstacle : MonoBehaviour
    {
        public GameObject attachedAnimation;
        public Sequence animSeq;

        public ObstacleType type;

        void OnEnable()
        {

        }

        void OnDisable()
        {

        }

        public void PlayAnim()
        {
            animSeq.Play();
            SendMessageUpwards("ObstacleHit",  type);
        }

    }

}
