/*
 * A draggable bottle that waits in a row beside its BottleManager and puts out a burning FireSpot
 * it is dropped near. BottleManager calls Init once to register it. Update then eases it toward
 * its slot unless it is being dragged, and a drag release checks each fire spot in turn.
 */
using UnityEngine;
using GameBasics;

public class Bottle : MonoBehaviour {


	private FireArray fireArray;
	public Vector3 animationOffset;

	public Sequence BottlePourSequence;
	float maxDistance = 6;
	DragWithMouse dragWithMouse;
	BottleManager bottleManager;
	/// <summary>
	/// Slot in bottleManager.bottleList; it stays -1 until Init, which keeps Update from moving the
	/// bottle.
	/// </summary>
	int index = -1;
	void Awake()
	{
		dragWithMouse = GetComponent<DragWithMouse>();
	}

	public void Init(BottleManager bottleManager, FireArray fireArray)
	{
		this.bottleManager = bottleManager;
		this.fireArray = fireArray;
		bottleManager.bottleList.Add(this);
		index = bottleManager.bottleList.Count - 1;
	}

	public void ReStack()
	{
		index = bottleManager.bottleList.IndexOf(this);
	}
	// Update is called once per frame
	void Update () {
		if(!dragWithMouse.IsSelected() && index != -1)
		{
			// Slot n sits n*8 units left of the manager, so index 2 targets manager x minus 16,
			// the same spacing BottleManager spawns with.
			transform.position = MathHelper.CapLerp(transform.position, bottleManager.transform.position - new Vector3(index * 8, 0 , 0), 5);
		}
	}

	public void OnDragReleased()
	{
		Debug.Log("OnDragReleased");
		foreach (FireSpot fireSpot in fireArray.fireSpots)
		{
			if(!fireSpot.extinguished)
			{
				Vector3 spotPos = fireSpot.fireTarget.position;
				float dis = Vector2.Distance(new Vector2(spotPos.x, fireSpot.fireTarget.position.y), new Vector2(transform.position.x, transform.position.y));
				if (dis < maxDistance)
				{
				  fireSpot.ExtinguishFlame();
				  BottlePourSequence.gameObject.SetActive(true);
				  BottlePourSequence.transform.position = transform.position + animationOffset;
				  BottlePourSequence.Play();
				  Debug.Log("Extinguish fire");
				  fireArray.ExtinguishedFire();
				  bottleManager.ProperlyRemove(this);
				  Destroy(gameObject);
				  break;
				}
			}

		}
	}
	void OnEnable () {
		dragWithMouse.dragReleasedEvent += OnDragReleased;
	}

	void OnDisable () {
		dragWithMouse.dragReleasedEvent -= OnDragReleased;
	}
}
