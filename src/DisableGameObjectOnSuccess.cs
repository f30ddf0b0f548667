/*
 * Deactivates this object when its MatchItem, either assigned or found on the same object, raises
 * SuccessEvent.
 */
using UnityEngine;

public class DisableGameObjectOnSuccess : MonoBehaviour {

	public MatchItem matchItem;
	
	void Awake()
	{
		if(matchItem == null)
		{
			matchItem = GetComponent<MatchItem>();
		}
	}

	void OnEnable()	{
		matchItem.SuccessEvent += OnSuccess;
	}
	
	void OnDisable() {
		matchItem.SuccessEvent -= OnSuccess;
	}

	void OnSuccess()	{		
		gameObject.SetActive(false);
	}
}
