/*
 * Component whose only method is an empty Awake, so attaching it changes nothing.
 */
using UnityEngine;

public class IOSAOTBypass : MonoBehaviour {

  void Awake() {
  }
}
