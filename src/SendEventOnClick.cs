using UnityEngine;

public class SendEventOnClick : ClickableItem {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnMouseDown()
	{
		ClickedOn();
	}

	public override void ClickedOn()
	{
		ClickedEvent myEvent = new ClickedEvent();
		myEvent.gameObject = gameObject;
		
		// The shown listeners react only when gameObject is their own.
		Events.instance.Raise(myEvent);
	}


}
