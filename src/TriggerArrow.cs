/*
 * Shows an arrow on trigger entries and hides it on trigger exit or two seconds after each
 * showing.
 */
using UnityEngine;
using UniRx;
using System;

public class TriggerArrow : MonoBehaviour {
    public GameObject arrow;

    private Subject<bool> unArrow = new Subject<bool>();

    private int timesJuped;

    // Use this for initialization
    private void Start() {
        arrow.SetActive(false);
        unArrow.Delay(TimeSpan.FromSeconds(2)).Subscribe(_ => {
            arrow.SetActive(false);
        });
    }

    private void OnTrig(string what) {
        // With the count starting at zero, the first two calls show the arrow; from the third on
        // nothing happens.
        if(timesJuped > 1) {
            return;
        }
        timesJuped += 1;
        arrow.SetActive(true);
        unArrow.OnNext(true);
    }

    private void OnTrigExit(string what) {
        arrow.SetActive(false);
    }
}
