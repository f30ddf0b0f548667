/*
 * Plays the next entry of bottleSequences for each PiecePlacedEvent. The first event plays index 0
 * because currentPoint starts at -1; events past the end of the array play nothing.
 */
using UnityEngine;
using UniRx;

public class CreateBottlesOnPointScored : MonoBehaviour {

    public Sequence[] bottleSequences;

    private int currentPoint = -1;
    
	void Start () {
	    
	}
	
	void Update () {
	
	}

    void OnEnable()
    {
        Events.instance.AddListener<PiecePlacedEvent>(OnPointScored);
    }

    void OnDisable()
    {
        Events.instance.RemoveListener<PiecePlacedEvent>(OnPointScored);
    }

    void OnPointScored(PiecePlacedEvent eve)
    {
        currentPoint++;
        
        if (this.currentPoint < bottleSequences.Length)
        {
            this.bottleSequences[currentPoint].Play();
        }
        
    }
}
