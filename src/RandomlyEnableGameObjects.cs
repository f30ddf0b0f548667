using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameBasics;

/// <summary>
/// Shuffles the list in Start and queues it. After Play, it activates one queued GameObject every
/// delay seconds until the queue is empty. Start must have run before Play so that q exists.
/// </summary>
public class RandomlyEnableGameObjects : Element {

    public float delay = 1f;
	public List<GameObject> list = new List<GameObject>();
    Queue<GameObject> q;
	TimeCounter tc;
	// Use this for initialization
	void Start () 
	{
		list.Shuffle();
		q = new Queue<GameObject>(list);
		print (q.Count);
	}
	
	public override void Play () 
	{
		tc = new TimeCounter();
		tc.AddActionRepeat(delay,()=>{
			// The first tick that finds the queue empty clears the counter, which ends the repeat.
			if(q.Count == 0)
			{
				tc.Clear();
			}else
			{
				var geo = q.Dequeue();
				geo.SetActive(true);
			}
		});
		
    }
}
