/*
 * Plays a registered effect each time a registered sequence starts: the eating sequence triggers
 * one effect and the exploding sequence another.
 */
using UnityEngine;
using UniRx;
using System;

public class FeedEvents : MonoBehaviour {
    CompositeDisposable clean = new CompositeDisposable();

    void Start() {
        Sub("Eating Sequence", "fxEat");
        Sub("Exploding Sequence", "fxExplode");
    }

    void Sub(string regTo, string regWith) {
        RegisterElement.RegEvt(regTo, elem => {
            // The effect is looked up inside the registration callback, before the play
            // subscription is made.
            var fx = RegisterElement.Get(regWith);
           elem.OnStartedPlaying.Subscribe(_ => {
                fx.Play();
            });
        }).AddTo(clean);
    }


    void OnDisable() {
        clean.Dispose();
    }
}
