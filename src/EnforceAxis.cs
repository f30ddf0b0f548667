/*
 * Each frame, pins the chosen local-position axes of objectToEnforce to the matching components of
 * ammount and leaves unchecked axes free; it writes only when a value differs.
 */
using UnityEngine;

public class EnforceAxis : MonoBehaviour 
{
	public Vector3 ammount;
	public bool x;
	public bool y;
	public bool z;
	public Transform objectToEnforce;

	void Start () 
	{
	
	}
	
	/// <summary>
	/// Axes are handled in the order z, x, y, and each one reassigns the whole localPosition.
	/// </summary>
	void Update () 
	{
		if(z)
		{
			if(ammount.z != objectToEnforce.localPosition.z)
			{
				objectToEnforce.localPosition = objectToEnforce.localPosition.UpZ(ammount.z);
			}
		}
		if(x)
		{
			if(ammount.x != objectToEnforce.localPosition.x)
			{
				objectToEnforce.localPosition = objectToEnforce.localPosition.UpX(ammount.x);
			}
		}
		if(y)
		{
			if(ammount.y != objectToEnforce.localPosition.y)
			{
				objectToEnforce.localPosition = objectToEnforce.localPosition.UpY(ammount.y);
			}
		}
	}
}
