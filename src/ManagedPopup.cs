using UnityEngine;

/// <summary>
/// A popup that PopUpManager keeps in its managedPopups list. Nothing in the project adds to that
/// list or reads a member of it yet, so the entry only names its popup's CanvasGroup.
/// </summary>
public class ManagedPopup
{
	public CanvasGroup popup;
}
