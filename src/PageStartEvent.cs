/*
 * GameEvent with no data; Events dispatches on its exact type.
 */
using UnityEngine;

public class PageStartEvent : GameEvent
{
   
}
