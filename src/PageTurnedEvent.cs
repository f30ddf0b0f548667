/*
 * Empty GameEvent; Events listeners are keyed by this exact type.
 */
using UnityEngine;

public class PageTurnedEvent : GameEvent
{
   
}
