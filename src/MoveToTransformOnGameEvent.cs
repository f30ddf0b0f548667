/*
 * While enabled, snaps this object's position to transformToMoveTo whenever any GenericGameEvent
 * is raised. Rotation and scale are left unchanged.
 */
using UnityEngine;

public class MoveToTransformOnGameEvent : MonoBehaviour {

	public Transform transformToMoveTo;

	Transform cachedTransform;

	void Start(){
		cachedTransform = transform;
	}

	void OnEnable()
	{
		Events.instance.AddListener<GenericGameEvent> (MoveToTransform);
	}
	
	void OnDisable()
	{
		Events.instance.RemoveListener<GenericGameEvent> (MoveToTransform);
	}
	
	void MoveToTransform(GenericGameEvent e)
	{
		cachedTransform.position = transformToMoveTo.position;
	}
}
