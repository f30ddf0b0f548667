/*
 * Play disables one object and enables another; with pingPong on, every second Play reverses the
 * swap. When playSequencesOnEnable is set, the Sequence found in Awake on whichever object was
 * just enabled is played. Either object may be left unassigned.
 */
using UnityEngine;

public class SwitchElement : Element
{
    public GameObject objectToDisable;
    public GameObject objectToEnable;
    public bool pingPong;
    public bool playSequencesOnEnable;

    private Sequence objectToEnableSequence;
    private Sequence objectToDisableSequence;

    /// <summary>
    /// True means the next Play does the main swap; it never changes when pingPong is off.
    /// </summary>
    bool forward = true;

    private void Awake()
    {
        if (playSequencesOnEnable)
        {
            if (objectToEnable)
            {
                // Sequences are looked up once here, so turning playSequencesOnEnable on later
                // finds none.
                objectToEnableSequence = objectToEnable.GetComponent<Sequence>();
            }
            if (objectToDisable)
            {
                objectToDisableSequence = objectToDisable.GetComponent<Sequence>();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Play()
    {
        // Example with pingPong: the first Play disables A and enables B and sets forward to
        // false; the second re-enables A, disables B and plays A's sequence.
        if (pingPong && !forward)
        {            
            forward = true;
            if (objectToDisable)
            {
                objectToDisable.SetActive(true);
            }
            if (objectToEnable)
            {
                objectToEnable.SetActive(false);
            }
            if (playSequencesOnEnable && objectToDisableSequence)
            {
                objectToDisableSequence.Play();
            }
        }
        else
        {
            if (pingPong)
            {
                forward = false;
            }
            if (objectToDisable)
            {
                objectToDisable.SetActive(false);
            }
            if (objectToEnable)
            {
                objectToEnable.SetActive(true);
            }
            if (playSequencesOnEnable && objectToEnableSequence)
            {
                objectToEnableSequence.Play();
            }
        }
    }
}
