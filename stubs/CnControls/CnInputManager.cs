// Stand-in for CnControls (outside library, virtual joystick input): only the members src/ calls.
using UnityEngine;

namespace CnControls
{
	/// <summary>Reads the virtual sticks and buttons; here they are the engine's Input axes and buttons that the host sets.</summary>
	public static class CnInputManager
	{
		public static float GetAxis(string axisName) { return Input.GetAxis(axisName); }

		public static bool GetButtonDown(string buttonName) { return Input.GetButtonDown(buttonName); }
	}
}
