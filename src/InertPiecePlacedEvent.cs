using UnityEngine;

/// <summary>
/// Game event whose only data is a GameType.
/// </summary>
public class InertPiecePlacedEvent : GameEvent
{
	public GameType gameType;

	public InertPiecePlacedEvent ()
	{
	}
}
