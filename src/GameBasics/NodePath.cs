/*
 * Holds an ordered list of transforms; no behaviour is defined here.
 */
using UnityEngine;
using System.Collections.Generic;
namespace GameBasics
{
    public class NodePath : MonoBehaviour
    {
        public List<Transform> nodes = new List<Transform>();
    }
}
