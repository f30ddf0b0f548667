using UnityEngine;

/// <summary>
/// Game event whose only data is a GameType.
/// </summary>
public class GameFinishedEvent : GameEvent
{	
	public GameType gameType;

	public GameFinishedEvent ()
	{
	}
}
