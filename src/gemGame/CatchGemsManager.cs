using UnityEngine;
using System.Collections.Generic;

namespace gemGame
{
    /// <summary>
    /// Counts the gems the catch zones take, and keeps the caught gems.
    /// </summary>
    public class CatchGemsManager : MonoBehaviour 
    {
        public int gemsCaught;
        public List<GameObject> gemsToReset = new List<GameObject>();

        public void CaughtGem()
        {
            gemsCaught++;
        }
    }
}
