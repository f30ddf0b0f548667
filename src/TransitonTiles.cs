/*
 * Fills viewList with the TransitionTilesView components found on this object and its children.
 */
using System.Collections.Generic;
using UnityEngine;

public class TransitonTiles : MonoBehaviour
{

    public List<boots.TransitionTilesView> viewList = new List<boots.TransitionTilesView>();

    public void FindTiles ()
    {
        // Clearing first stops repeated calls from duplicating entries.
        viewList.Clear();
        var childTiles = transform.GetComponentsInChildren<boots.TransitionTilesView>();
        foreach (var tile in childTiles)
        {
            viewList.Add(tile);
        }
    }

}
