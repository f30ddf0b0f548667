/*
 * Game event that carries a GameObject reference.
 */
using UnityEngine;

public class ClickedEvent : GameEvent
{
	public GameObject gameObject;

	public ClickedEvent ()
	{
	}
}
