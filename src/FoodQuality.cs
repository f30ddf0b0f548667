/*
 * Tags a food object, which FoodControl collects by this component before reading good.
 */
using UnityEngine;

public class FoodQuality : UniRx.ObservableMonoBehaviour {
	public bool good;
}
