/*
 * Clicking raises a JumpEvent, which RunningState turns into a jump, and plays the optional
 * ButtonExpand effect.
 */
using UnityEngine;

namespace GameBasics
{
	public class JumpButton : MonoBehaviour
	{
		private ButtonExpand expand;

		void Awake()
		{
			expand = GetComponent<ButtonExpand>();
		}

		void OnMouseDown()
		{ 
			Events.instance.Raise(new JumpEvent());
			if (expand != null)
			{
				expand.Play();
			}
		}
	}

	public class JumpEvent : GameEvent
	{
	}
}
