/*
 * Stores a clearance height on this object and has no behaviour of its own.
 */
using UnityEngine;
using GameBasics;
namespace GameBasics
{
    public class JumpObstacle : MonoBehaviour  {

        public float heightNeededToClear = 2;
    }
}
