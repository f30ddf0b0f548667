using UnityEngine;

/// <summary>
/// Drives global 2D gravity from device tilt while enabled.
/// </summary>
public class TiltGravity : MonoBehaviour {

    public Vector2 initalGrav;
    public float multiplyer = 10;

	// Use this for initialization
	void Start () {
        initalGrav = Physics2D.gravity;
    }
	
	// Update is called once per frame
	void Update () {

        float y, x;

        y = Input.acceleration.y;
        x = Input.acceleration.x;
        // The accelerometer reads about 1 at full tilt, so a multiplier of 10 gives up to 10 units
        // of gravity per axis.
        Physics2D.gravity = new Vector2(x * multiplyer, y * multiplyer);
	}

    void OnDisable()
    {
        // Restores the gravity captured in Start, because Physics2D.gravity is global.
        Physics2D.gravity = initalGrav;
    }
}
