/*
 * A GameEvent subclass whose only payload is one Transform, wrongSpot.
 */
using UnityEngine;

namespace CookingGame
{
    public class MisMatchEvent : GameEvent
    {
        public Transform wrongSpot;
    }
}
