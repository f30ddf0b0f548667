/*
 * Clicking this object flips the assigned UI toggle on or off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleUIToggles : MonoBehaviour {
	public Toggle t;

	public void tog(){
		t.isOn = !t.isOn;
	}

	/// <summary>
	/// Unity fires this only if this object has a collider.
	/// </summary>
	void OnMouseDown(){
		tog ();
	}
}
