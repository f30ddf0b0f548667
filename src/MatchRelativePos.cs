/*
 * Each frame, sends this object's position and a 0-to-1 height progress to a text box.
 */
using UnityEngine;

public class MatchRelativePos : MonoBehaviour {

    Transform myT;

    public Transform target;
    Vector3 initial;
    public TextBoxController text;
	
    float lerpEnd = -1007.457f;

    void Start()
    {
        myT = transform;
        initial = target.position - myT.position;
    }

	// Update is called once per frame
	void Update () {
        // Clamped: y at or below -1316.286 gives 0, and y at or above lerpEnd gives 1.
        text.UpdateView(myT.position,Mathf.InverseLerp(-1316.286f, lerpEnd, myT.position.y));
    }
}
