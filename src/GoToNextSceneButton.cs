/*
 * Loads scene index 1 on button press, or at once in Awake if the saved full-version flag is 1 or
 * imitated.
 */
using UnityEngine;

public class GoToNextSceneButton : MonoBehaviour {

	//FOR TESTS
	public bool ImitateHaveFullVersion = false;
	
	void Awake()
	{
		if(PlayerPrefs.HasKey("HaveFullVersion") && PlayerPrefs.GetInt("HaveFullVersion") == 1)
		{
			OnButtonPress();
		}
		else
		{
			if(ImitateHaveFullVersion)
				OnButtonPress();
		}
	}
	public void OnButtonPress()
	{
		Application.LoadLevel(1);
	}
}
