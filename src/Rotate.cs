/*
 * Spins the object around its Y axis at 100 degrees per second and keeps its starting X and Z
 * angles.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private Vector3 angle;

    private void Start()
    {
        angle = this.transform.eulerAngles;
    }

    private void Update()
    {
        angle.y += Time.deltaTime * 100;
        this.transform.eulerAngles = angle;
    }
}
