/*
 * Lets a draggable object drop into a bucket. Entering the enter volume marks it as within the
 * bucket. It then counts as in the bucket if released there, or if it is falling within 5 seconds
 * of release. Inside the bucket it moves to z -5.6 on layer 9, and leaving the exit volume
 * restores its starting z and layer 0.
 */
using UnityEngine;
using GameBasics;

[RequireComponent(typeof(Selectable))]
public class PlaceInBucket : MonoBehaviour {

    private Selectable selectable;
    private bool withinBucket;
    private bool inBucket;
    public Collider2D bucketEnterVolume;
    public Collider2D bucketExitVolume;

    private SpriteRenderer spriteRenderer;
    private float defaultz;
    private float inBucketz = -5.6f;
    private Rigidbody2D cachedRigidBody2D;

    private float recentlyReleasedTimer;

    void Start() {
        defaultz = transform.position.z;
        spriteRenderer = GetComponent<SpriteRenderer>();

        selectable = GetComponent<Selectable>();
        cachedRigidBody2D = GetComponent<Rigidbody2D>();
        // OnEnable runs before Start on the first enable, while selectable is still null, so its
        // null check keeps the handler from being added twice.
        selectable.mouseReleasedEvent += OnMouseReleased;
    }

    void OnMouseReleased() {
        if (withinBucket) {
            EnterBucket();
        }
        recentlyReleasedTimer = 5;
    }

    void Update() {
        // The timer keeps counting below zero, and only its sign matters.
        recentlyReleasedTimer -= Time.deltaTime;

        if (recentlyReleasedTimer > 0 && withinBucket && !inBucket) {
            // A negative y velocity means the object is falling.
            if (cachedRigidBody2D.velocity.y < 0) {
                EnterBucket();
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other == bucketExitVolume) {
            ExitBucket();
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other == bucketEnterVolume) {
            withinBucket = true;
        }
    }

    void EnterBucket() {
        inBucket = true;
        transform.position = new Vector3(transform.position.x, transform.position.y, inBucketz);
        gameObject.layer = 9;
    }

    void ExitBucket() {
        transform.position = new Vector3(transform.position.x, transform.position.y, defaultz);
        gameObject.layer = 0;
        withinBucket = false;
        inBucket = false;
    }

    void OnEnable() {
        if (selectable != null) {
            selectable.mouseReleasedEvent += OnMouseReleased;
        }
    }

    void OnDisable() {
        selectable.mouseReleasedEvent -= OnMouseReleased;
    }
}
