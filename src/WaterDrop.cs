/*
 * A falling water drop that must be caught. Play shows and starts the water animation and arms a
 * one-time check. When the water reaches testFrame, the catcher animation's current frame decides
 * the outcome. A frame from frameStart to frameEnd inclusive is a catch: it stops the water and
 * raises PiecePlacedEvent. Any other frame stops the catcher and plays onLoseElement. When the
 * water animation stops, the drop is hidden and the check disarmed.
 */
using UnityEngine;

public class WaterDrop : MonoBehaviour {

    public AfterEffectElement waterElement;
    public Element onLoseElement;

    public AfterEffectElement catcherElement;

    public int testFrame = 1;
    public int frameStart = 2;
    public int frameEnd = 4;
    private bool testingForCatch;
    private bool waitingForDisappointed;
    private float disappointedTimer;
	
    void Awake()
    {

    }
	// Update is called once per frame
	void Update () {
        if (testingForCatch)
        {
            if (waterElement.isPlaying && waterElement.TestIfOnOrPassedFrame(testFrame))
            {
                // With the defaults 2 and 4, a catcher on frame 3 catches the drop, and one on
                // frame 5 misses it.
                if (this.catcherElement.afterAffectAnim.currentFrame >= frameStart && 
                    this.catcherElement.afterAffectAnim.currentFrame <= frameEnd)
                {
                    waterElement.Stop();
                    testingForCatch = false;
                     
                    Events.instance.Raise(new PiecePlacedEvent());
                }
                else
                {
                    PlayDisappointed();
                    testingForCatch = false;
                }
            }
        }
	}

    public void Play()
    {
        this.waterElement.gameObject.SetActive(true);
        this.waterElement.Play();
        this.testingForCatch = true;
    }

    void OnEnable()
    {
        waterElement.onStopEvent += OnElementStop;
    }

    void OnDisable()
    {
        waterElement.onStopEvent -= OnElementStop;
    }

    void OnElementStop()
    {
        this.waterElement.gameObject.SetActive(false);
        // Disarms the check so a stopped drop cannot later count as a catch or a miss.
        this.testingForCatch = false;
    }

    void PlayDisappointed()
    {
        if (this.catcherElement.isPlaying)
        {
            this.catcherElement.Stop();
        }
        this.onLoseElement.Play();
    }
}
