/*
 * Exposes a public GoToSubPage method; calling it currently has no effect.
 */
using UnityEngine;
using UniRx;

public class SubPageManager : MonoBehaviour {

	

	public void GoToSubPage () {
	
	}

}
