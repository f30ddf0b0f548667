/*
 * Object pool keyed by type name, where each spawnType holds a template plus a queue of inactive
 * instances and a list of active ones. Spawn reuses an inactive instance or instantiates a new one
 * under the pool, then activates and returns it. Despawn deactivates an instance and moves it back
 * to its type's inactive queue.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace pool
{
	public class SpawnPool : MonoBehaviour 
	{
		public List<spawnType> types;

		void Awake()
		{
			foreach(var a in types)
			{
				// Templates are hidden on Awake so that clones start inactive until Spawn
				// activates them.
				a.sType.gameObject.SetActive(false);
			}
		}


		public List<string> TypeList()
		{
			List<string> lst = new List<string>();

			foreach(var a in types)
			{
				lst.Add(a.Name);
			}

			return lst;
		}


		public Transform Spawn(string name)
		{
			foreach(var a in types)
			{
				if(a.Name == name)
				{
					var o = genNext(a);
					o.gameObject.SetActive(true);
					return o;
				}
			}
			// An unknown name returns null.
			return null;
		}

		public void Despawn(Transform tr)
		{
			hideSpawn(tr);
		}
		
		Transform genNext(spawnType t)
		{
			if(t.inactive.Count > 0)
			{
				Transform tr = t.inactive.Dequeue();
				t.active.Add(tr);
				return tr;
			}
			
			
			Transform gObj = Instantiate(t.sType);
			gObj.SetParent(transform);
			t.active.Add(gObj);
			

			return gObj;
		}

		void hideSpawn(Transform tr)
		{
			if(tr == null){return;}
			tr.gameObject.SetActive(false);
			foreach(var a in types)
			{
				// A transform found in no active list is only hidden and is not queued for reuse.
				if(a.active.Contains(tr))
				{
					a.active.Remove(tr);
					a.inactive.Enqueue(tr);
					return;
				}
			}
		}
	}

	[Serializable]
	public class spawnType
	{
		public string Name;
		public Transform sType;
		public Queue<Transform> inactive = new Queue<Transform>();
		public List<Transform> active = new List<Transform>();
	}

}
