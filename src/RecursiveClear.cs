/*
 * Gathers every MeshRenderer on the given object and its children and steps through them,
 * returning at once when the object is null.
 */
using UnityEngine;

public class RecursiveClear : MonoBehaviour {
    public static void Clear(GameObject geo) {
        if(geo == null) {
            return;
        }

        MeshRenderer[] geos = geo.GetComponentsInChildren<MeshRenderer>();

		foreach(MeshRenderer mr in geos) {
			try {
            } catch (MissingReferenceException) {
                print("was destroyed");
            }
		}
    }
}
