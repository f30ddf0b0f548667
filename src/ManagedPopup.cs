using UnityEngine;

/// <summary>
/// A popup of the kind PopUpManager's managedPopups list holds.
/// </summary>
public class ManagedPopup : MonoBehaviour {
}
