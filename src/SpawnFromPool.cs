/*
 * Every delayBetween seconds, spawns the next pool type at this object's position, cycling through
 * all pool types in an order shuffled once at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using pool;
using GameBasics;

public class SpawnFromPool : MonoBehaviour 
{
	public SpawnPool pool;

	List<string> lst;
	Queue<string> nxt;

	public float delayBetween = 9f;

	TimeCounter tc;
	void Start () 
	{
		tc = new TimeCounter();

		lst = pool.TypeList();
		lst.Shuffle();

		nxt = new Queue<string>(lst);

		tc.AddActionRepeat(delayBetween,()=>{
			Spawn();
		});
	}

	void OnDisable()
	{
		tc.Clear();
	}

	void Spawn()
	{
		string s = nxt.Dequeue();
		// Putting the dequeued name back at the tail turns the queue into an endless rotation.
		nxt.Enqueue(s);
		var t = pool.Spawn(s);
		t.position = transform.position;
	}

	void ElementMessage()
	{
		// Pauses the spawn
		tc.paused = !tc.paused;
		// Also sends Pause to every active pooled object, so their tweens toggle along with the
		// spawner.
		foreach(var t  in pool.types)
		{
			foreach(var a in t.active)
			{
				GameObject gObj = a.gameObject;
				gObj.SendMessage("Pause");
			}
			
		}
	}
}
