/*
 * Turns the object around z at rotateSpeed degrees per second once it is active. It is active from
 * Start by default, or otherwise becomes active when a ClickedEvent names this object.
 */
using UnityEngine;

public class SlowRotate : MonoBehaviour {
	
	public float rotateSpeed = 6;
	bool activated;
	Transform cachedTransform;
	public bool activateOnStart = true;
	
	void Start () {
		cachedTransform = transform;
		if (activateOnStart)
			activated = true;
	}
	
	void Update () {
		if (activated)
		{
			cachedTransform.Rotate(new Vector3 (0,0,rotateSpeed*Time.deltaTime));	
		}
	}
	
	/// <summary>
	/// The listener exists only while the component is enabled.
	/// </summary>
	void OnEnable()
	{
		Events.instance.AddListener<ClickedEvent>(OnClicked);
	}
	
	void OnDisable()
	{
		Events.instance.RemoveListener<ClickedEvent>(OnClicked);
	}
	
	public void OnClicked(ClickedEvent e)
	{
		if (e.gameObject==gameObject)
		{
			activated = true;
		}
	}

	
}
