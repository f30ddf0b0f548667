/*
 * Moves this object back and forth along its local z axis on a cosine wave.
 */
using UnityEngine;

public class FlyDemo : MonoBehaviour {

  private Transform t;
  private float time;

  public float Speed = 1;
  public float Height = 1;

  void Start() {
    t = transform;
  }

  void Update() {
    time += Time.deltaTime;
    // A larger Speed slows the motion, since one full cycle takes 2π times Speed seconds.
    var y = Mathf.Cos(time / Speed);
    t.localPosition = new Vector3(0, 0, y * Height);
  }
}
