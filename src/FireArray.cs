/*
 * Counts extinguished fires against the number of fire spots. Each fire before the last makes the
 * ants dance, and the last plays the run effects, raises a GameFinishedEvent and plays the victory
 * switch.
 */
using UnityEngine;
using GameBasics;

public class FireArray : MonoBehaviour {

	public FireSpot[] fireSpots;
    public Sequence[] AntsDanceElements;
    public AfterEffectElement[] AntsRunElements;
    public SwitchElement playOnVictory;
    /// <summary>
    /// Set in Start from fireSpots.Length.
    /// </summary>
    private int scoreToWin = 0;
    public int score = 0;

	// Use this for initialization
	void Start () {
	  scoreToWin = fireSpots.Length;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ExtinguishedFire()
	{
		score += 1;
		if(score >= scoreToWin)
        {
            foreach (AfterEffectElement item in AntsRunElements)
            {
                item.Play();
            }
            Events.instance.Raise(new GameFinishedEvent());
            playOnVictory.Play();
        }
		else
		{
			foreach (Sequence item in AntsDanceElements)
			{
				item.Play();
			}
		}
	}
	
}
