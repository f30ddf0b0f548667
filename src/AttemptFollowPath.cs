/*
 * Pushes a Rigidbody2D around a NodePath's nodes, one target node at a time. Start clamps the
 * starting index and caches components. Update advances to the next node when the body is within 4
 * units of it or has spent nodeTimeout seconds on it. FixedUpdate pushes toward the current node
 * while speed is below maxVelocity. The heading it computes is shared with the flip logic, which
 * mirrors a chosen transform's x scale when horizontal travel changes sign. In relative mode every
 * node position is shifted so the first node lands on the spawn point.
 */
using UnityEngine;
using GameBasics;
using System;

public class AttemptFollowPath : MonoBehaviour {

    public NodePath path;
    /// <summary>
    /// Index into path.nodes of the node being sought; Start lowers it to the last index if it is
    /// too large, but only the upper bound is clamped.
    /// </summary>
    public int nodeIndex = 0;

    Transform currentNode;
    Transform cachedTransform;
    /// <summary>
    /// The heading is normalized, so this is the whole magnitude of the push each physics step.
    /// </summary>
    public float force = 3f;
    public float maxVelocity = 10;
    /// <summary>
    /// Seconds allowed on one node before moving on even if it was never reached.
    /// </summary>
    public float nodeTimeout = 10;
    float timeAtCurrentNode;

    Rigidbody2D rigidBody;
    /// <summary>
    /// Latest normalized heading toward the node with z zeroed; written in FixedUpdate and read by
    /// SeeIfShouldFlipObject. NonSerialized keeps it out of Unity serialization even though it is
    /// public.
    /// </summary>
    [NonSerialized]
    public Vector3 direction;

    public bool followPathRelativeToStartPosition;
    /// <summary>
    /// Stays at the origin unless relative mode captures the spawn point in Start.
    /// </summary>
    Vector3 startPosition = new Vector3(0, 0, 0);

    public bool startsFacingLeft = true;
    public Transform flipObjectBasedOnDirection;
    bool objectFlipped = false;
    /// <summary>
    /// Sign applied to direction.x so one flip test serves both sprite orientations; it becomes -1
    /// when the art starts facing right.
    /// </summary>
    float negativeModifier = 1;

	// Use this for initialization

	void Start () {
	    if (nodeIndex > path.nodes.Count-1){
            nodeIndex = path.nodes.Count-1;
        }
		currentNode = path.nodes[nodeIndex];
		cachedTransform = transform;
        rigidBody = GetComponent<Rigidbody2D>();

        if (!startsFacingLeft)
        {
            negativeModifier = -1;
        }

        if (followPathRelativeToStartPosition)
        {
            // Captured once, so the whole path is anchored to where the object was when Start ran.
            startPosition = cachedTransform.position;            
        }
	}
	
	// Update is called once per frame
	void Update () {
        timeAtCurrentNode += Time.deltaTime;
		// Reaching a node resets the timer, so the timeout check below fails in the same frame and
		// at most one advance happens per frame.
		if (IsCloseEnoughToNode())
		{
			GoToNextNode();
		}

		if (timeAtCurrentNode > nodeTimeout)
		{
			GoToNextNode();
		}

        SeeIfShouldFlipObject();
	}

    void FixedUpdate()
    {
       
        AttemptMoveTowardsNode();
    }

    bool IsCloseEnoughToNode()
    {

        if (followPathRelativeToStartPosition)
        {
            // Node offset from the first node, added to the spawn point. Example: start (10,0),
            // first node (0,0), current node (5,3) gives a target of (15,3).
            Vector3 adjustedCurrentNodePosition = startPosition + (currentNode.position - path.nodes[0].position);

            if (MathHelper.Distance2D(adjustedCurrentNodePosition, cachedTransform.position) < 4f)
            {
                return true;
            }
        }
        else
        {
            if (MathHelper.Distance2D(currentNode.position, cachedTransform.position) < 4f)
            {
                return true;
            }
        }

        return false;
    }

    void AttemptMoveTowardsNode()
    {
        if (followPathRelativeToStartPosition)
        {
            Vector3 adjustedCurrentNodePosition = startPosition + (currentNode.position - path.nodes[0].position);
            direction = adjustedCurrentNodePosition - cachedTransform.position;
        }
        else
        {
			direction = currentNode.position - cachedTransform.position;
        }

		
		
		// Zeroing z before normalizing keeps the push in the XY plane at full strength. A zero
		// vector normalizes to zero, so there is no push when the body sits exactly on the target.
		direction.z = 0;
		direction.Normalize();

        // Force is added only below maxVelocity.
        if (rigidBody.velocity.magnitude < maxVelocity)
        {
            // Speed is only checked before pushing, so one step can take the body slightly past
            // maxVelocity.
            rigidBody.AddForce(direction*force);
        }
        
    }

	void GoToNextNode()
	{
        // CircularNext receives nodeIndex by ref and updates it along with returning the next
        // node.
        currentNode = path.nodes.CircularNext(ref nodeIndex);
		timeAtCurrentNode = 0;
	}

    void SeeIfShouldFlipObject()
    {
        if (flipObjectBasedOnDirection)
        {
            // Example: facing left (modifier 1) and heading right (x > 0) flips once;
            // objectFlipped stops a repeat flip until the heading turns back. A heading of exactly
            // zero triggers neither branch.
            if (direction.x*negativeModifier > 0 && !objectFlipped)
            {
                objectFlipped = true;
                // Negating x mirrors the transform and keeps its size.
                flipObjectBasedOnDirection.localScale = new Vector3(flipObjectBasedOnDirection.localScale.x * -1, flipObjectBasedOnDirection.localScale.y, flipObjectBasedOnDirection.localScale.z);
            }

            if (direction.x*negativeModifier < 0 && objectFlipped)
            {
                objectFlipped = false;
                flipObjectBasedOnDirection.localScale = new Vector3(flipObjectBasedOnDirection.localScale.x * -1, flipObjectBasedOnDirection.localScale.y, flipObjectBasedOnDirection.localScale.z);
            }
        }
    }
}
