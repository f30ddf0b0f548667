using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Asks the phone whether another app answers a URL scheme, that is, whether it is installed.
/// </summary>
public static class ExternMobile
{
	[DllImport("__Internal")]
	static extern bool _CheckUrl(string url);

	public static bool CheckUrl(string url)
	{
		// Only the iOS build carries the native plugin; elsewhere no app is reached by its scheme.
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			return false;
		return _CheckUrl(url);
	}
}
