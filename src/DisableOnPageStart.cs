/*
 * Each time the page-start event fires, this deactivates every object listed in geoLost. The
 * subscription is disposed together with this game object, so it stops when the object goes.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;
using GameBasics;

/*
 disable game objects at page start
*/
public class DisableOnPageStart : MonoBehaviour
{
    public List<GameObject> geoLost = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        PageEvents.instance.pageStart.Subscribe(
                u =>
                {
                    foreach (var item in geoLost)
                        item.SetActive(false);
                }
            ).DisposeWith(this.gameObject);
    }
}
