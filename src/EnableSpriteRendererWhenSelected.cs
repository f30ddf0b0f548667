/*
 * Shows the SpriteRenderer whenever the MatchItem is selected, mismatched or matched. A mismatch
 * starts a countdown that hides it again, and a success starts one that deactivates the whole
 * object. Both countdowns run in Update, so they pause while the object is disabled.
 */
using UnityEngine;

public class EnableSpriteRendererWhenSelected : MonoBehaviour {

	public MatchItem matchItem;

	public float timeToWaitOnMisMatch = 1;
	float misMatchTimer;
	bool waitingAfterMisMatch = false;

	public float timeToWaitOnSuccess = 1;
	float successTimer;
	bool waitingAfterSuccess = false;
	void Awake()
	{
		if(matchItem == null)
		{
			matchItem = GetComponent<MatchItem>();
		}
	}
	void OnEnable()
	{

		matchItem.SelectedEvent += OnSelected;
		matchItem.MisMatchEvent += OnMisMatch;
		matchItem.SuccessEvent += OnSuccess;
	}
	
	void OnDisable()
	{
		matchItem.SelectedEvent -= OnSelected;
		matchItem.MisMatchEvent -= OnMisMatch;
		matchItem.SuccessEvent -= OnSuccess;
	}

	void OnSelected()
	{
		GetComponent<SpriteRenderer>().enabled = true;
	}

	void OnMisMatch()
	{
		waitingAfterMisMatch = true;
		GetComponent<SpriteRenderer>().enabled = true;
		misMatchTimer = timeToWaitOnMisMatch;
	}
	void OnSuccess()
	{
		waitingAfterSuccess = true;
		GetComponent<SpriteRenderer>().enabled = true;
		successTimer = timeToWaitOnSuccess;
	}

	
	// Update is called once per frame
	void Update () {
		if(waitingAfterMisMatch)
		{
			misMatchTimer -= Time.deltaTime;
			// The check is strictly below zero, so with timeToWaitOnMisMatch at 1 the sprite hides
			// on the first frame after a full second has passed.
			if(misMatchTimer < 0)
			{
				waitingAfterMisMatch = false;
				OnWaitingForMismatchFinished();
			}
		}

		if(waitingAfterSuccess)
		{
			successTimer -= Time.deltaTime;
			if(successTimer < 0)
			{
				waitingAfterSuccess = false;
				OnWaitingForSuccessFinished();
			}
		}
	}

	void OnWaitingForSuccessFinished()
	{
		// Deactivating also unsubscribes from the MatchItem through OnDisable.
		gameObject.SetActive(false);
	}

	void OnWaitingForMismatchFinished()
	{
		GetComponent<SpriteRenderer>().enabled = false;
	}
}
