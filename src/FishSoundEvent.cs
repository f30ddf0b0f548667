/*
 * Game event type with no fields; its type alone carries the signal.
 */
using UnityEngine;

public class FishSoundEvent : GameEvent {		
	public FishSoundEvent(){}
}
