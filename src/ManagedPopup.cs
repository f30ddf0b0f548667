using UnityEngine;

/// <summary>
/// A popup that PopUpManager keeps in its managedPopups list for as long as the popup is enabled.
/// </summary>
public class ManagedPopup : MonoBehaviour {

	void OnEnable()
	{
		PopUpManager.managedPopups.Add(this);
	}

	void OnDisable()
	{
		PopUpManager.managedPopups.Remove(this);
	}
}
