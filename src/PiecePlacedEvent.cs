using UnityEngine;

/// <summary>
/// Scoring event carrying the game type and, optionally, the object that was placed.
/// </summary>
public class PiecePlacedEvent : GameEvent {	
	
	public GameType gameType;
	public GameObject objectPlaced;

	public PiecePlacedEvent(){}
}
