using UnityEngine;

/// <summary>
/// Sits on a popup's CanvasGroup. Hiding the popup switches its children off, so a hidden panel
/// neither runs nor takes clicks; showing it switches them back on.
/// </summary>
public class DisablePanel : MonoBehaviour {

	public void PanelEnable()
	{
		SetChildren(true);
	}

	public void PanelDisable()
	{
		SetChildren(false);
	}

	void SetChildren(bool on)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(on);
		}
	}
}
