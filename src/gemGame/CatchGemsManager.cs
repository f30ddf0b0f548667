using UnityEngine;
using System.Collections.Generic;

namespace gemGame
{
    /// <summary>
    /// Counts the gems the catch zones take, and keeps the caught gems so they can be put back.
    /// </summary>
    public class CatchGemsManager : MonoBehaviour 
    {
        public int gemsCaught;
        public List<GameObject> gemsToReset = new List<GameObject>();

        public void CaughtGem()
        {
            gemsCaught++;
        }

        /// <summary>
        /// Shows every caught gem again and starts the count over.
        /// </summary>
        public void ResetGems()
        {
            foreach (GameObject gem in gemsToReset)
            {
                gem.SetActive(true);
            }
            gemsToReset.Clear();
            gemsCaught = 0;
        }
    }
}
