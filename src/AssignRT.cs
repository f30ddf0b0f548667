/*
 * Keeps this object's material texture in step with whatever texture the mobile camera publishes,
 * until the object goes.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

public class AssignRT : MonoBehaviour {

    Renderer rndr;

    // Use this for initialization
    void Awake() {
        rndr = GetComponent<Renderer>();
        UpdateMobileCamera.textureToUse.Subscribe(rt => {
            rndr.material.mainTexture = rt;
        }).DisposeWith(gameObject);
    }

    void OnDisable() {
    }
}
