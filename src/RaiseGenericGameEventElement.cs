using UnityEngine;

public class RaiseGenericGameEventElement : Element
{
	// This is the type that will be raised when this element is played.
	public GameEventType eventType;
	
	// Play the element and raise the event of the set type.
	public override void Play ()
	{
		// A new event object is created on every Play, so listeners get a fresh instance each
		// time.
		GenericGameEvent genericEvent = new GenericGameEvent();
		
		genericEvent.type = eventType;
		
		Events.instance.Raise( genericEvent );
	}
}
