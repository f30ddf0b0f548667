/*
 * A GameEvent subclass with no fields, so only its type carries meaning.
 */
using UnityEngine;

namespace CookingGame
{
    public class StateChangedEvent : GameEvent
    {
    }

  
}
