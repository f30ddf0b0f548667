/*
 * Records which pearl occupies each spot, with one slot per pearlSpots entry, sized in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class PearlArray : MonoBehaviour {
    GameObject[] pearlsPlaced;

    public List<Transform> pearlSpots;

    void Awake() {
        pearlsPlaced = new GameObject[pearlSpots.Count];
    }

    public void SetPearlPlaced(int i, GameObject go) {
        pearlsPlaced[i] = go;    
    }

    /// <summary>
    /// Out-of-range indices such as -1 or Count return null instead of throwing. SetPearlPlaced has
    /// no such check.
    /// </summary>
    public GameObject GetPearlPlaced(int i) {
        if (i >= 0 && i < pearlsPlaced.Length) {
            return pearlsPlaced[i];
        } else {
            return null;
        }
    }
}
