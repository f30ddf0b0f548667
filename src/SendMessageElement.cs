/*
 * Play invokes the method named functionToCall on messageTarget through Unity SendMessage.
 */
using UnityEngine;


public class SendMessageElement : Element {
	public GameObject messageTarget;
	public string functionToCall = "ElementMessage";

    public override void Play()
    {
        messageTarget.SendMessage(functionToCall);
    }
}
