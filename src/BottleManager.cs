/*
 * Spawns bottleAmount bottles at start and keeps their slots packed after one is used; each Bottle
 * finds its place from its position in bottleList.
 */
using UnityEngine;
using System.Collections.Generic;

public class BottleManager : MonoBehaviour {

	public List<Bottle> bottleList;
	public Sequence bottleAnim;
	public GameObject bottlePrefab;
	public FireArray fireArray;
	public int bottleAmount = 13;
	// Use this for initialization
	public void Start () {
		for (int i = 0; i < bottleAmount; i++)
		{
			GameObject bottleGameObject = Instantiate(bottlePrefab, this.transform.position, Quaternion.identity) as GameObject;
			bottleGameObject.transform.position -= new Vector3(i * 8, 0, 0);
			bottleGameObject.transform.parent = this.transform.parent;
			Bottle bottle = bottleGameObject.GetComponent<Bottle>();
			bottle.Init(this, fireArray);
			bottle.BottlePourSequence = bottleAnim;
		}
	}
	
	public void ProperlyRemove (Bottle bottle) {
		// Removing shifts later entries down, so every remaining bottle re-reads its index;
		// removing slot 0 of three moves the others to slots 0 and 1.
		bottleList.Remove(bottle);
		foreach (Bottle eachBottle in bottleList)
		{
			eachBottle.ReStack();
		}
	}
}
