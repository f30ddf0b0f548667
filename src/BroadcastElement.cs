/*
 * Play calls the method named by function on every object in broadcastList through SendMessage;
 * objects without that method are passed over without error.
 */
using System.Collections.Generic;
using UnityEngine;

public class BroadcastElement : Element
{
    public string function;
    public List<GameObject> broadcastList = new List<GameObject>();

    public override void Play()
    {
        foreach (var gObj in broadcastList)
        {
            gObj.SendMessage(function, SendMessageOptions.DontRequireReceiver);
        }
    }
}
