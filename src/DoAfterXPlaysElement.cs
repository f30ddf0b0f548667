/*
 * Counts plays and runs seqToPlay from the numToWait-th play onward. For example, numToWait 3
 * fires on the third, fourth and later plays.
 */
using UnityEngine;

public class DoAfterXPlaysElement : Element
{
    public int numToWait;
    public Sequence seqToPlay;
    public int cNum = 1;

    public override void Play()
    {
        if (cNum == numToWait)
        {
            seqToPlay.Play();
        }
        else
        {
            cNum++;
        }
    }
}
