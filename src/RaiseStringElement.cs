/*
 * An Element whose Play raises its string event with no arguments.
 */
using UnityEngine;

public class RaiseStringElement : Element 
{
	public string str = "ElementPlayed"; 

	public override void Play ()
	{
		StringEvents.instance.Raise( str, null ); 
	}
}
