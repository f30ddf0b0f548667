/*
 * Each call to Toggle fires one of two animator triggers, alternating between them and starting
 * with stateA.
 */
using UnityEngine;

public class MechanimStateToggle : MonoBehaviour {
    public Animator animToRun;
    public string stateA;
    public string stateB;
    bool toggleState = true;

    public void Toggle() {
        if (toggleState) {
            animToRun.SetTrigger(stateA);
        }
        else {
            animToRun.SetTrigger(stateB);
        }
        toggleState = !toggleState;
    }
}
