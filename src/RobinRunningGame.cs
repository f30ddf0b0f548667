/*
 * Holds a health count and a game-over flag for a running game, beside slots for its sequences.
 * Resetting puts health at ten and clears the flag, while ending zeroes health and sets the flag.
 */
using UnityEngine;

public class RobinRunningGame : MonoBehaviour {
    private int health;

    private bool gameOver;

    public Sequence runningSequence;

    public Sequence tripAndEatSequence;
    public Sequence sitDownSequence;
    public Sequence sitDownGetUpSequence;
    public Sequence successSequence;

    // Use this for initialization
    private void Start() {

    }

    private void ResetGame() {
        health = 10;

        gameOver = false;
    }

    private void GameOver() {
        health = 0;
        gameOver = true;
    }

    // Update is called once per frame
    private void Update() {

    }
}
