using UnityEngine;

public class GoToSceneAuto : MonoBehaviour {
	public int levelToLoad = 1;

	// Use this for initialization
	void Awake () {
		// Loads the scene by build index as soon as this object wakes.
		Application.LoadLevel(levelToLoad);
	}
	
}
