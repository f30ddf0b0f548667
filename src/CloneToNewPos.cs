/*
 * Shows a copy of objectToClone, parented under it at local offset (x, y, z), but only while
 * aeAnim's current frame is between start and end inclusive.
 */
using UnityEngine;

public class CloneToNewPos : MonoBehaviour 
{
	public GameObject objectToClone;
	public float x;
	public float y;
	public float z;

	GameObject clonded;

	public AfterEffectAnimation aeAnim;
	public int start;
	public int end;

	void OnEnable()
	{

	}

	void Update()
	{

		// While end is zero the component does nothing and no copy is made.
		if(end == 0){return;}
		int cr = aeAnim.currentFrame;
		bool iEnable = cr >= start && cr <= end;
		// The copy is created once, on the first in-range frame, and after that it is only
		// switched active or inactive.
		if(clonded == null)
		{
			if(iEnable)
			{
				clonded = Instantiate(objectToClone);
				clonded.transform.parent = objectToClone.transform;

				clonded.transform.localPosition = new Vector3(x,y,z);
				clonded.transform.localScale = Vector3.one;
				clonded.transform.localRotation = Quaternion.identity;
			}
		}

		if(clonded != null)
		{
			clonded.SetActive(iEnable);
		}





	}
}
