using UnityEngine;

/// <summary>
/// Sits on a spawned road item. A solid collision sends "OnHit" and a trigger contact sends
/// "OnTrig" or "OnTrigExit", each with the item's kind, up the other object's hierarchy (to
/// RunningRobin or TriggerArrow).
/// </summary>
public class MsgOnCollide : MonoBehaviour {
    public string what;

    private void OnCollisionEnter2D(Collision2D coll) {
        coll.collider.SendMessageUpwards("OnHit", what, SendMessageOptions.DontRequireReceiver);
    }

    private void OnTriggerEnter2D(Collider2D other) {
        other.SendMessageUpwards("OnTrig", what, SendMessageOptions.DontRequireReceiver);
    }

    private void OnTriggerExit2D(Collider2D other) {
        other.SendMessageUpwards("OnTrigExit", what, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Takes the item off the road, back to its pool.
    /// </summary>
    public void Kill() {
        PoolManager.Despawn(transform);
    }
}
