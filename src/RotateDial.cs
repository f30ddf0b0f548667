/*
 * While the fire button is held over a collider tagged Music, turns this object about z toward the
 * pointer, offset by a 45-degree start angle.
 */
using UnityEngine;

public class RotateDial : MonoBehaviour {
    const float startAngle = 45f;

    void Update () {
        Vector2 ptr = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Collider2D c2d = Physics2D.OverlapPoint(ptr);
        if (c2d != null && c2d.gameObject.tag == "Music" && Input.GetButton("Fire1")) {
            Vector2 d = ptr - (Vector2)transform.position;
            float rot = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
            rot = rot - startAngle; 
            // Atan2 minus 45 falls in -225..135, but eulerAngles.z reads back in 0..360. With the
            // pointer straight up, rot is 90-45=45, and it is applied only if below the current
            // angle.
            if (rot < transform.eulerAngles.z) {
            transform.eulerAngles = new Vector3(0, 0, rot);
            }
        }
    }
}
