using UnityEngine;

public class InitialForce : MonoBehaviour
{
    /// <summary>
    /// Default pushes down along y; editor values override this.
    /// </summary>
    public Vector3 forceVector= new Vector3(0,-4,0);


	// Use this for initialization
	void Start () {
		// Runs once; throws if no Rigidbody2D is attached. Force's z is dropped.
		GetComponent<Rigidbody2D>().AddForce(forceVector);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
