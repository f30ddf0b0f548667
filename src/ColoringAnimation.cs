/*
 * Singleton that moves transformToMove to a given point plus offset while keeping its original z,
 * plays a sequence there, and puts the transform back at its start once the sequence stops.
 */
using UnityEngine;

public class ColoringAnimation : MonoBehaviour {

    public static ColoringAnimation instance;

    public Transform transformToMove;
    public Vector3 offset;
    public Sequence sequenceToPlay;
        
    private bool isPlaying;
    private Vector3 originalPosition;

    public float delayColoringTime = 1.0f;
            
	public void Awake () {
	    ColoringAnimation.instance = this;
        this.originalPosition = transformToMove.position;
	}

    void OnDrawGizmos()
    {
    }
	
	public void Color (Vector3 position) {
        transformToMove.position = position + offset;
        // Restores the original z so the moved object keeps its depth whatever z the clicked point
        // has.
        transformToMove.position = new Vector3(transformToMove.position.x, transformToMove.position.y, this.originalPosition.z);
        this.sequenceToPlay.Play();
        this.isPlaying = true;
	}

    void Update()
    {
        // The flag makes the reset happen once, on the first frame after the sequence stops.
        if (this.isPlaying && !this.sequenceToPlay.IsPlaying)
        {
            this.isPlaying = false;
            this.transformToMove.position = this.originalPosition;
        }
    }
}
