using UnityEngine;


/// <summary>
/// Play stops another element, elementToStopOnPlay.
/// </summary>
public class StopElement : Element {

	public Element elementToStopOnPlay;

	public override void Play()
	{
		elementToStopOnPlay.Stop();
	}
}
