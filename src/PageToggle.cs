/*
 * Links a UI Toggle to a page index. While enabled, switching the toggle on asks scrollPageIcons
 * to move to that index, and TurnOn selects the toggle and switches it on from code.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageToggle : MonoBehaviour {
	public ScrollPageIcons scrollPageIcons;
	public int index;

	private	Toggle	toggle;
	
	void Awake()
	{
		toggle = GetComponent<Toggle>();
	}
	
	void OnEnable () {
		toggle.onValueChanged.AddListener(OnPageToggle);
	}
	
	void OnDisable () {
		toggle.onValueChanged.RemoveListener(OnPageToggle);
	}

	void OnPageToggle(bool value){
		if(value)
		{
			scrollPageIcons.moveToIndex(index);
		}
	}
	
	public void TurnOn()
	{
		toggle.Select();
		toggle.isOn = true;
	}
}
