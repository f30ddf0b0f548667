/*
 * On a 2D collision with another RigidBodyReact, plays reactionSequence unless it is already
 * playing. With typeSensitive on, objects of the same type are ignored.
 */
using UnityEngine;

public class RigidBodyReact : MonoBehaviour {

    public Sequence reactionSequence;
    private Rigidbody2D rigidBody;
    public RigidReactType type;
    public bool typeSensitive = true;
	
    void OnCollisionEnter2D (Collision2D coll) {
        RigidBodyReact other = coll.gameObject.GetComponent<RigidBodyReact>();

        if (other != null)
        {
            if (typeSensitive && other.type == type)
                return;

            if (!this.reactionSequence.IsPlaying)
            {
                this.reactionSequence.Play();
            }
        }
	}
}
