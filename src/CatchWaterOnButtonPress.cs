/*
 * On a button click, and only if the catch animation is idle, plays that animation and starts two
 * timers. After 0.3 seconds it plays dropDisableSequence and stops sequenceToStop; after 0.7
 * seconds it raises a PiecePlacedEvent.
 */
using UnityEngine;

public class CatchWaterOnButtonPress : MonoBehaviour {

    public AfterEffectElement catchAnimation;
    public tk2dUIItem button;

    private bool waitingToScore;
    /// <summary>
    /// The 1.0 starting values are never used, because a click sets both timers before their flags
    /// turn on.
    /// </summary>
    private float waitToScoreTimer = 1.0f;

    private bool waitingToCatchWater;
    private float waitToCatchWaterTimer = 1.0f;

    public Sequence sequenceToStop;
    public Sequence dropDisableSequence;

	
    void Update()
    {
        if (this.waitingToScore)
        {
            waitToScoreTimer -= Time.deltaTime;

            if (waitToScoreTimer <= 0)
            {
                Events.instance.Raise(new PiecePlacedEvent());
                this.waitingToScore = false;
            }
        }

        if (this.waitingToCatchWater)
        {
            this.waitToCatchWaterTimer -= Time.deltaTime;

            if (this.waitToCatchWaterTimer <= 0)
            {
                this.dropDisableSequence.Play();
                this.sequenceToStop.Stop();
                this.waitingToCatchWater = false;
            }
        }
    }

    void OnButtonPressed()
    {
        // Clicks during the animation are ignored, so the timers are not restarted mid-catch.
        if (!this.catchAnimation.isPlaying)
        {
            this.catchAnimation.Play();
            this.waitToScoreTimer = 0.7f;
            this.waitingToScore = true;

            this.waitToCatchWaterTimer = 0.3f;
            this.waitingToCatchWater = true;
        }
    }

	void OnEnable () {
        this.button.OnClick += OnButtonPressed;
	}

    void OnDisable()
    {
        this.button.OnClick -= OnButtonPressed;
    }
}
