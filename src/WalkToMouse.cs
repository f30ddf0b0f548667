/*
 * Walks a character toward the last clicked world point until a trigger touch plays a victory
 * element and moves it to a fixed position. Update turns the target into a per-frame step and
 * flips a chosen child to face the way of travel. FixedUpdate applies that step through the
 * Rigidbody2D and abandons the target once the body stops advancing, until the next click.
 */
using UnityEngine;

public class WalkToMouse : MonoBehaviour {

    public float walkSpeed = 4.0f;

    public Sequence walkAnimSequence;

    Transform t;

    public Element victoryElement;

    Vector3 mousePoint;

    bool wonGame = false;

    float originalz;

    public Transform invertScaleTransform;

    public Vector3 invertScalePositionOffset = new Vector3(0, 0, 0);

    Vector3 originalInvertScaleTransformLocalPosition;

    float originalLocalScaleX;

    Rigidbody2D rigid;

    Vector3 currentMove;

    bool gaveup = false;

    Vector3 lastPosition;

    float lastDeltaTime;

    bool freeMove = false;

    public Transform onVictoryMatchPosition;

    void Awake() {
        t = transform;
        currentMove = t.position;
        rigid = GetComponent<Rigidbody2D>();
        originalz = t.position.z;
        mousePoint = t.position;
        lastPosition = t.position;
        lastDeltaTime = Time.deltaTime;

        if(invertScaleTransform != null) {
            originalInvertScaleTransformLocalPosition = invertScaleTransform.localPosition;
            originalLocalScaleX = invertScaleTransform.localScale.x;
        }
    }

    void FixedUpdate() {
        if(!wonGame) {
            // The step is applied through the Rigidbody2D so colliders can block it, which is what
            // the stall check below detects.
            rigid.MovePosition(currentMove);

            if(!gaveup && currentMove != Vector3.zero) {
                // A stall is a physics step moving under 0.01 units; the step right after a click
                // is exempt through freeMove, so a new target isn't dropped before movement
                // starts.
                if(!freeMove && Vector3.Distance(lastPosition, t.position) < 0.01f) {
                    gaveup = true;
                }
                lastPosition = t.position;
                freeMove = false;
            }
        }
    }
    
	// Update is called once per frame
	void Update () {
        if(!wonGame) {
            if(Input.GetMouseButtonDown(0)) {
                // The click is converted at screen depth 0, and Z is then reset to the start depth
                // so walking stays in the character's plane.
                mousePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                mousePoint.z = originalz;
                gaveup = false;
                freeMove = true;
            }
            if(!gaveup) {
                // Within 0.1 units the walk animation stops; otherwise the next point lies
                // walkSpeed × deltaTime along the line, so 4 × 0.02 gives 0.08 units.
                if(Vector3.Distance(t.position , mousePoint) > 0.1f) {
                    if(!walkAnimSequence.IsPlaying)
                        walkAnimSequence.Play();
                    currentMove = Vector3.MoveTowards(t.position, mousePoint, walkSpeed * Time.deltaTime);

                    if(invertScaleTransform != null) {
                        // Heading left flips the child's X scale and shifts it by the offset, and
                        // heading right restores both.
                        if(t.position.x > mousePoint.x) {
                            invertScaleTransform.localScale = new Vector3(originalLocalScaleX * -1, invertScaleTransform.localScale.y, invertScaleTransform.localScale.z);
                            invertScaleTransform.localPosition = originalInvertScaleTransformLocalPosition + invertScalePositionOffset;
                        } else {
                            invertScaleTransform.localScale = new Vector3(originalLocalScaleX * 1, invertScaleTransform.localScale.y, invertScaleTransform.localScale.z);
                            invertScaleTransform.localPosition = originalInvertScaleTransformLocalPosition;
                        }
                    }
                } else {
                    if(walkAnimSequence.IsPlaying)
                        walkAnimSequence.Stop();
                }
            }
        }
        lastDeltaTime = Time.deltaTime;
	}

    void OnTriggerEnter2D() {
        // Only the first trigger entry counts; afterwards wonGame halts movement in both Update
        // and FixedUpdate.
        if(!wonGame) {
            wonGame = true;
            victoryElement.Play();
            t.position = onVictoryMatchPosition.position;
        }
    }
}
