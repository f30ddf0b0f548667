/*
 * Moves this object along x opposite to how far transformToFollow has moved from its starting x,
 * clamped to the minX..maxX range; y and z stay as they are.
 */
using UnityEngine;

public class SceneFollowObject : MonoBehaviour {

    public Transform transformToFollow;
    private Vector3 objectOriginalPosition;
    private Vector3 selfOriginalPosition;
    private Transform cachedTransform;

    public float minX;
    public float maxX;

	
	/// <summary>
	/// Both starting positions are world positions taken in Start, so the target's movement before
	/// Start does not count.
	/// </summary>
	void Start () {
        this.objectOriginalPosition = this.transformToFollow.position;
        this.selfOriginalPosition = this.transform.position;
        this.cachedTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
        float delta = GetObjectXDelta();
        // Example: if the target moved +2 from its start, this object goes to its own start x
        // minus 2 before clamping.
        float convertedDelta = delta * -1;
        SetSelfXDelta(convertedDelta);
	}

    private float GetObjectXDelta()
    {
        float currentPosition = this.transformToFollow.position.x;

        return currentPosition - this.objectOriginalPosition.x;
    }

    private void SetSelfXDelta(float delta)
    {
        float newPos = this.selfOriginalPosition.x + delta;
        // The clamp bounds are world x values, not offsets from the starting x.
        newPos = Mathf.Clamp(newPos, this.minX, this.maxX);

        this.cachedTransform.position = new Vector3(newPos, 
                                                    this.cachedTransform.position.y, 
                                                    this.cachedTransform.position.z);
    }
}
