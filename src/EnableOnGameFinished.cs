/*
 * While enabled, waits for any GameFinishedEvent whatever its gameType, then activates
 * objectToEnable and, if reenableSequenceIfAvailable is set, calls ReEnable on a Sequence found on
 * that object.
 */
using UnityEngine;

public class EnableOnGameFinished : MonoBehaviour {

	public UnityEngine.GameObject objectToEnable;
	public bool reenableSequenceIfAvailable = true;
	protected void Start () {
	}

	protected void OnEnable () {
		Events.instance.AddListener <GameFinishedEvent> (OnGameFinished);
	}

	protected void OnDisable () {
		Events.instance.RemoveListener <GameFinishedEvent> (OnGameFinished);
	}

	private void OnGameFinished (GameFinishedEvent e) {

		objectToEnable.SetActive(true);
		if(reenableSequenceIfAvailable)
		{
			Sequence seq = objectToEnable.GetComponent<Sequence>();
			if(seq)
			  seq.ReEnable();
		}
	}
}
