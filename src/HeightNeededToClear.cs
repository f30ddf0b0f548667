/*
 * Stores one public float, height, on the GameObject it is attached to.
 */
using UnityEngine;
using GameBasics;
using rain;

public class HeightNeededToClear : MonoBehaviour {

	public float height;

}
