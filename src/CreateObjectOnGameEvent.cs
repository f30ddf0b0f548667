/*
 * While enabled, listens for every GenericGameEvent and asks an ObjectCreator to create an object
 * at transformToUseForPosition. If a parent transform is set, the result is reparented under it.
 * When no creator is assigned, one on the same object is used.
 */
using UnityEngine;
using GameBasics;

public class CreateObjectOnGameEvent : MonoBehaviour
{
    public ObjectCreator objectCreator;
    public Transform transformToUseForPosition;
    public Transform transformToUseForParent = null;

    void Start()
    {
        if (!objectCreator)
        {
            objectCreator = GetComponent<ObjectCreator>();
        }
    }

	void OnEnable()
	{
		Events.instance.AddListener<GenericGameEvent> (OnGameEvent);
	}
	
	void OnDisable()
	{
		Events.instance.RemoveListener<GenericGameEvent> (OnGameEvent);
	}

	void OnGameEvent(GenericGameEvent e)
	{
        GameObject createdObject = objectCreator.Create(transformToUseForPosition.position);
        // Create may return null, in which case nothing is reparented.
        if (createdObject != null)
        {
            if (transformToUseForParent != null)
            {
                createdObject.transform.parent = transformToUseForParent;
            }
        }
		
	}
}
