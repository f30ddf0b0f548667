/*
 * Deactivates its own GameObject as soon as Unity wakes this component.
 */
using UnityEngine;

public class DisableOnAwake : MonoBehaviour {

	void Awake () {
        gameObject.SetActive(false);
    }
}
