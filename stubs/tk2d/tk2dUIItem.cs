// Stand-in for 2D Toolkit's UI item (tk2d, outside library): only the members src/ calls. A press and release on its collider is a click.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnClick;

	/// <summary>As in tk2d, a click also sends this method name, with the item, to the target object.</summary>
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	void OnMouseUpAsButton()
	{
		if (OnClick != null) OnClick();
		if (sendMessageTarget != null && SendMessageOnClickMethodName != "")
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.DontRequireReceiver);
	}
}
