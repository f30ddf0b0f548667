using UnityEngine;

public class SoundPitchArray : MonoBehaviour {

    /// <summary>
    /// Pitch multipliers, four by default, all 1 meaning unchanged pitch.
    /// </summary>
    public float[] Notes = new float[] { 1f, 1f, 1f, 1f };
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
