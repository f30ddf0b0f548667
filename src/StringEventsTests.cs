/*
 * Manual check of StringEvents: on enable it subscribes two Harry handlers and one Sally handler
 * through a SubscriptionPack, then raises both strings, logging three lines. After about five
 * seconds it destroys itself, and OnDisable removes the subscriptions.
 */
using UnityEngine;

public class StringEventsTests : MonoBehaviour 
{
	SubscriptionPack events; 
	float timerToDestroy = 5f; 
	
	private void OnEnable ()
	{
		events = new SubscriptionPack(); 
		events.Add( "Harry", OnHarryEvent ); 
		events.Add( "Harry", OnHarryEventB ); 
		events.Add( "Sally", OnSallyEvent ); 
		
		StringEvents.instance.Raise( "Harry", null ); 
		StringEvents.instance.Raise( "Sally", null ); 
	}
	
	private void OnDisable ()
	{
		events.Clear(); 
	}
	
	private void Update ()
	{
		timerToDestroy -= Time.deltaTime; 
		if ( timerToDestroy < 0 )
		{
			Destroy( gameObject ); 
		}
	}
	
	private void OnHarryEvent ( object args )
	{
		Debug.Log( "recieved Harry Event" ); 
	}
	
	private void OnHarryEventB ( object args )
	{
		Debug.Log( "recieved Harry Event B" ); 
	}
	
	private void OnSallyEvent ( object args )
	{
		Debug.Log( "recieved Sally Event " ); 
	}
}
