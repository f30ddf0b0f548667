/*
 * Makes a 2D physics leaf drift: each fixed step pushes it sideways and upward on waves and tilts
 * it, until it rests on the ground collider or is dragged.
 */
using UnityEngine;
 
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public class LeafFloat : MonoBehaviour  {
 
    public Collider2D ground;
    private float clockOffset;
    public float horizontalForceStrength = 2.0f;
    public float verticalForceStrength = 2.0f;

    private bool sway = true;
    public float oscillationSpeed = 8.0f;
    public float swayAngle = 23.0f; // In degrees
 
    void Start() {
        // A random phase keeps leaves from swaying in step.
        clockOffset = Random.Range(0.0f, 2 * Mathf.PI);
    }
 
    void FixedUpdate() {
        float phase = Mathf.Repeat(Time.fixedTime * oscillationSpeed + clockOffset, 2 * Mathf.PI);
        float baseWave = Mathf.Sin(phase);
        // Out of phase vertical and horizontal movement waves to create a complex motion
        float factor = (Mathf.Sin(Mathf.Repeat(2 * phase + 3 * Mathf.PI / 4, 2 * Mathf.PI)) + 1) / 2;
 
        float hForce = (sway ? horizontalForceStrength : 0) * baseWave; 
        // factor lies in 0..1, so the vertical force never pushes down; at phase π/2 the sideways
        // push is at full strength while factor is about 0.15.
        float vForce = (sway ? verticalForceStrength : 0) * factor;
		
		GetComponent<Rigidbody2D>().AddForce(new Vector3(hForce, vForce));

        if (sway) {
            // Rotate adds to the current angle each step, so the tilt accumulates; OnMouseDown
            // sets it upright again.
            transform.Rotate(new Vector3(0, 0, swayAngle * Mathf.Sin(phase)));
        }
    }
    
    void OnCollisionEnter2D(Collision2D col) {
        if(col.collider == ground) sway = false;
    }
    void OnCollisionExit2D(Collision2D col) {
        if(col.collider == ground) sway = true;
    }
 
    void OnMouseDown() {
        transform.rotation = Quaternion.identity;
    }

    void OnMouseDrag() {
        sway = false;
    }

    void OnMouseUp() {
        sway = true;
    }
}
