using UnityEngine;

/// <summary>
/// Moves its object along x toward the pointer while the mouse button is held, unless stunned.
/// </summary>
public class MoveWithClick : MonoBehaviour {
    public float speed = 10f;
    public bool stunned;

    void Update() {
        if (stunned || !Input.GetMouseButton(0)) return;
        Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector3 pos = transform.position;
        pos.x = Mathf.MoveTowards(pos.x, pointer.x, speed * Time.deltaTime);
        transform.position = pos;
    }
}
