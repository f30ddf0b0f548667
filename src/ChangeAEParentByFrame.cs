/*
 * Each frame, moves this object under alternateParent while AEObserved is playing a frame inside
 * the inclusive range from frameToStartAlternate to frameToEndAlternate. Otherwise it puts the
 * object back under defaultParent and restores the world position and rotation captured in Start.
 * The parent is only reassigned when it differs, so the restore happens once on each return rather
 * than every frame.
 */
using UnityEngine;

public class ChangeAEParentByFrame : MonoBehaviour {

	public AfterEffectAnimation AEObserved;
    public Transform defaultParent, alternateParent;
    public int frameToStartAlternate = 5, frameToEndAlternate = 10;
    Transform cachedTransform;
    Vector3 originalOffset;
    Quaternion originalRotation;

	// Use this for initialization
	void Start () 
	{
        cachedTransform = transform;
        // World-space pose taken before any reparenting; both return paths write it back so the
        // object does not keep a pose inherited from alternateParent.
        originalOffset = cachedTransform.position;
        originalRotation = cachedTransform.rotation;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (AEObserved.isPlaying)
        {
            // Both ends are inclusive: with 5 and 10, frames 5 through 10 use alternateParent and
            // frame 11 switches back.
            if ((AEObserved.currentFrame >= frameToStartAlternate) && (AEObserved.currentFrame <= frameToEndAlternate))
            {
                if (cachedTransform.parent != alternateParent)
                    cachedTransform.parent = alternateParent;
            }
            else
            {
                if (cachedTransform.parent != defaultParent)
                {
                    cachedTransform.parent = defaultParent;
                    cachedTransform.position = originalOffset;
                    cachedTransform.rotation = originalRotation;
                }
            }
        }
        else
        {
            // When the animation stops mid-range, this branch also returns the object to
            // defaultParent and its original pose.
            if (cachedTransform.parent != defaultParent)
            {
                cachedTransform.parent = defaultParent;
                cachedTransform.position = originalOffset;
                cachedTransform.rotation = originalRotation;
            }
        }

    }
}
