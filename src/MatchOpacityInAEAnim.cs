/*
 * Copies the footage opacity into the sprite's alpha, touching the color only when opacity differs
 * from the last value applied. Starting lastOpa at −1 makes the first frame apply for any other
 * opacity.
 */
using UnityEngine;

public class MatchOpacityInAEAnim : MonoBehaviour {
    public AEFootage footage;
    public SpriteRenderer rndr;
    float lastOpa = -1;

	// Update is called once per frame
	void Update () {
        if(lastOpa != footage.opacity) {
            Color originalColor = rndr.color;
            rndr.color = new Color(originalColor.r, originalColor.g, originalColor.b, footage.opacity);
            print("IOpa!" + gameObject.name + footage.opacity);
            lastOpa = footage.opacity;
        }
	}
}
