/*
 * Declares an empty game event that InAppPurchaseHandler raises when the full version unlocks.
 */
using UnityEngine;

public class FullVersionPurchasedEvent : GameEvent {
	
}
