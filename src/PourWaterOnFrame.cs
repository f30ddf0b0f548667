/*
 * Watches the two king animations and plays a water drop when one reaches its pour frame: A at
 * frameToPourA, B at frameToPourB. After a drop, testing pauses until either element raises
 * onStopEvent, so a running animation does not pour again every frame.
 */
using UnityEngine;

public class PourWaterOnFrame : MonoBehaviour {

    public AfterEffectElement kingElementA;
    public AfterEffectElement kingElementB;

    public Sequence waterDropA;
    public Sequence waterDropB;

    public int frameToPourA = 2;
    public int frameToPourB = 10;

    private bool testingForPour = true;

	
	void Update () {
	    if (testingForPour)
        {
            if (kingElementA.isPlaying)
            {
                if (kingElementA.TestIfOnOrPassedFrame(frameToPourA))
                {
                    waterDropA.Play();
                    this.testingForPour = false;
                }
            }

            // This is not an else branch, so if both animations reach their frames in the same
            // Update, both drops play.
            if (kingElementB.isPlaying)
            {
                if (kingElementB.TestIfOnOrPassedFrame(frameToPourB))
                {
                    waterDropB.Play();
                    this.testingForPour = false;
                }
            }
        }
	}

    void OnEnable()
    {
        this.kingElementA.onStopEvent += OnElementStop;
        this.kingElementB.onStopEvent += OnElementStop;
    }

    void OnDisable()
    {
        this.kingElementA.onStopEvent -= OnElementStop;
        this.kingElementB.onStopEvent -= OnElementStop;
    }

    void OnElementStop()
    {
        testingForPour = true;
    }
}
