/*
 * Provides one static GameObject slot that any script can read or set.
 */
using UnityEngine;

public class ClickOnManager : MonoBehaviour {
	
	public static GameObject currentItem;
}
