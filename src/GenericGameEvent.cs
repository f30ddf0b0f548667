using UnityEngine;

/// <summary>
/// Event type used to pass a GameEventType through Events.
/// </summary>
public class GenericGameEvent : GameEvent
{
	// The type of event that was raised.
	public GameEventType type;
}
