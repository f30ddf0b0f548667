/*
 * Play uses one shared index that wraps per list: with 3 and 2 entries, the fifth call plays
 * element 1 and secondary 0. Start shuffles only elementList.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;

public class PlayRandom : MonoBehaviour {

    int idx = 0;
    public List<Element> elementList = new List<Element>();
    public List<Element> secondaryList = new List<Element>();
    public void Play() {
        elementList[(int)Mathf.Repeat(idx,elementList.Count)].Play();
        secondaryList[(int)Mathf.Repeat(idx, secondaryList.Count)].Play();
        idx++;
    }
	// Use this for initialization
	void Start () {
        elementList.Shuffle();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
