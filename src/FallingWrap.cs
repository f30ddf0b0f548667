using UnityEngine;

public class FallingWrap : MonoBehaviour {

	Camera myCamera;
	public float fallingSpeed = 6;

	float rightMargin;
	float leftMargin;
	float topMargin;
	float bottomMargin;

	bool activated;



	// Use this for initialization
	void Start () {
		myCamera = Camera.main;

		// Margins are in pixels (5% of width, 28% of height); the object may go that far off
		// screen before it wraps.
		rightMargin = .05f*Screen.width;
		leftMargin = -.05f*Screen.width;
		topMargin = .28f*Screen.height;
		bottomMargin = -.28f*Screen.height;
	

	}
	
	// Update is called once per frame
	void Update ()
	{
	
		if (activated)
		{

			transform.position = new Vector3 (transform.position.x, transform.position.y-fallingSpeed*Time.deltaTime, transform.position.z);

			Vector3 worldPos = myCamera.WorldToScreenPoint(transform.position);

			
			// Past any edge plus its margin, the object respawns above the top.
			if (worldPos.y <bottomMargin || worldPos.y > Screen.height+topMargin ||worldPos.x <leftMargin ||worldPos.x > Screen.width+rightMargin)
			{
				ResetPosition();
			}
		
		
		}
	}

	void ResetPosition()
	{
		// On a 1000 px wide screen the margins are -50 and 50, so x falls between 25 and 975.
		float newX = Random.Range(-.5f*leftMargin,Screen.width-.5f*rightMargin);

		float newY = Screen.height+topMargin;

		//then we compute what world pos matches that screen position
		//and set our position to that (without changing our z)
		Vector3 newWorldPosition = myCamera.ScreenToWorldPoint(new Vector3(newX, newY,0));
		transform.position = new Vector3(newWorldPosition.x, newWorldPosition.y, transform.position.z);
		
	}

	void OnEnable()
	{
		// Listens only while enabled.
		Events.instance.AddListener<ClickedEvent>(OnClicked);
	}
	
	void OnDisable()
	{
		Events.instance.RemoveListener<ClickedEvent>(OnClicked);
	}
	
	//This will receive the events because it is Registered to the Events.instance
	public void OnClicked(ClickedEvent e)
	{
		if (e.gameObject==gameObject)
		{
			// Once activated it keeps falling; nothing here switches it off.
			activated = true;
		}
	}
}
