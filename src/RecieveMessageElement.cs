/*
 * Plays playOnRecive when RecieveMessage receives a string equal to functionToCall.
 */
using UnityEngine;


public class RecieveMessageElement : Element {

	public Element playOnRecive;
	public string functionToCall = "Element";

	void RecieveMessage(string func)
	{
		if (func == functionToCall)
		{
			playOnRecive.Play();
		}
	}
}
