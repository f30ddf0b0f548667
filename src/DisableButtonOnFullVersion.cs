/*
 * Hides its game object once the full version is owned. It checks ownership at Start and, while
 * enabled, listens for the purchase event.
 */
using UnityEngine;

public class DisableButtonOnFullVersion : MonoBehaviour {
	void OnEnable () {
		Events.instance.AddListener<FullVersionPurchasedEvent>(OnFullVersionPurchased);
	}
	void Start()
	{
		if(InAppPurchaseHandler.instance.HaveFullVersion)
		{
			this.gameObject.SetActive (false);
		}
	}
	
	void OnDisable () {
		Events.instance.RemoveListener<FullVersionPurchasedEvent>(OnFullVersionPurchased);
	}
	
	void OnFullVersionPurchased(FullVersionPurchasedEvent e){
		this.gameObject.SetActive (false);
	}
	
}
