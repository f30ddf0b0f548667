/*
 * Routes a falling item's trigger contacts to its game: the mouth eats it, the screen bottom drops
 * it, and the first contact with the head opens the robin's mouth.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class FeedRobinGameItem : MonoBehaviour {

    public FeedRobinGame game;
    public bool isGoodFood;

    public bool isBadFood;
    public bool isBomb;

    bool alreadyEnteredHead;

    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        if (other == game.robinMouth) {
            game.Eat(this);
        }
        else if (other == game.screenBottom) {
            game.Drop(this);
        }
        else if (other == game.robinHead && !alreadyEnteredHead) {
            alreadyEnteredHead = true;
            game.openMouthSequence.Play();
        }

    }
}
