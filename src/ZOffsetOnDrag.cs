/*
 * Moves the object by zOffset along z when DragWithMouse starts a drag. It restores the z recorded
 * in Awake when that component reports a return to start.
 */
using UnityEngine;
using GameBasics;

public class ZOffsetOnDrag : MonoBehaviour {
	DragWithMouse dragWithMouse;
	float originalZ;
	public float zOffset;
	bool currentlyOffset;

	void Awake()
	{
		dragWithMouse = GetComponent<DragWithMouse>();
		originalZ = transform.position.z;
	}

	void OnEnable()
	{
		// The handlers are attached while enabled and detached in OnDisable.
		dragWithMouse.returnedToStartEvent += OnReturnedToStart;
		dragWithMouse.startedDragEvent += OnDrag;
	}
	void OnDisable()
	{
		dragWithMouse.returnedToStartEvent -= OnReturnedToStart;
		dragWithMouse.startedDragEvent -= OnDrag;
	}

	void OnDrag()
	{
		currentlyOffset = true;
		Vector3 newPosition = transform.position;
		newPosition.z = originalZ+zOffset;
		transform.position = newPosition;

	}

	void OnReturnedToStart()
	{
		Debug.Log("returned to start called");
		// Only an applied offset is undone, so a return without a drag leaves z as it is.
		if (currentlyOffset)
		{
			Vector3 newPosition = transform.position;
			newPosition.z = originalZ;
			transform.position = newPosition;
			currentlyOffset = false;
		}

	}
}
