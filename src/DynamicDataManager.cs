/*
 * Returns promo data for the system key of the most recently awakened manager, disables the
 * attached camera on Awake, and in Start raises page-start signals on both the Events and
 * PageEvents channels.
 */
using UnityEngine;


public class DynamicDataManager : MonoBehaviour 
{
	public string systemKey;
	
	public static DynamicDataManager instance;
	
	void Awake () 
	{
		instance = this;
	}
	
	public static PromoData GetData ()
	{
		return CrossConnect.ccSingleton.GetPromo(instance.systemKey);
	}
	
}

public class DisableRenderCameraOnAwake : MonoBehaviour
{
	void Awake ()
	{
		GetComponent<Camera> ().enabled = false;
	}
}



public class FakeStartEvent : MonoBehaviour
{
	void Start () 
	{
		Events.instance.Raise(new PageStartEvent());
		PageEvents.instance.pageStart.OnNext(new UniRx.Unit());
	}
}
