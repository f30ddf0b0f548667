/*
 * Play stores 1 under the prefsLoc player preference key, which persists between sessions.
 */
using Invert.uFrame.Editor;
using UnityEngine;
using Invert.uFrame;


public class MakeIgnoredPagesNotIgnored : Element
{
    public const string prefsLoc = "Skip Ignored";

    public override void Play()
    {
        PlayerPrefs.SetInt(prefsLoc, 1);
    }

}
