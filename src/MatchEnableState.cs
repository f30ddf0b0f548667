/*
 * Each frame, copies the monitored renderer's enabled state onto the other renderer.
 */
using UnityEngine;

public class MatchEnableState : MonoBehaviour {

	public SpriteRenderer enableIt;
	public SpriteRenderer monitorIt;

	void Update () {

		enableIt.enabled = monitorIt.enabled;
	
	}
}
