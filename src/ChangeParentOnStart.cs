/*
 * In Start, moves this object under parentToChangeTo. It can then reset the object's local
 * position and rotation to identity under the new parent and deactivate the whole GameObject.
 */
using UnityEngine;

public class ChangeParentOnStart : MonoBehaviour {
	
	public Transform parentToChangeTo;
	public bool alsoDisable= false;
    public bool zeroPositionAndRotation = false;
	
	
	// Use this for initialization
	void Start () {
	
		transform.parent = parentToChangeTo;


        if (zeroPositionAndRotation)
        {
            // Zeroing after reparenting puts the object exactly at the new parent's origin.
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

		if(alsoDisable)gameObject.SetActive(false);

	}
	
	// Update is called once per frame
	void Update () {
	
	}



}
