/*
 * A serializable spawner setup, driven by an outside caller's Update. While running, it counts
 * down a timer and spawns one item each time the timer expires, taking items in list order or at
 * random. Each item is placed at the spawn point and given a velocity of speed times direction.
 * Toggling Running resumes or freezes items already out (those not marked available) by rewriting
 * their MoveConstant vectors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameBasics;

namespace RunAndJumpGame
{
    [Serializable]
	public class SpawnObjectSet  {

		public string name;

		public List<AvailableToSpawn> objectsToSpawn = new List<AvailableToSpawn>();
		public float minSpawnTime = 4;
		public float maxSpawnTime = 4;

		public bool randomizeItemOrder;

		public Transform itemSpawnPoint;

		public float itemMoveSpeed = 10;
		public Vector3 itemMoveVector= new Vector3(-1,0,0);
		int itemIndex;

		bool running;
        public bool Running
        {
            get
            {
                return running;
            }
            set
            {
                // Only a real change acts. False to true restarts the timer at minSpawnTime and
                // gives live items the current velocity. True to false sets their velocity to
                // zero. Setting the same value again does nothing.
                if(!running && value==true)
                {
                    timer = minSpawnTime;
                    SetSpawnedObjectMoveSpeeds(GetItemSpeedVector());

                }else if(running && value==false)
                {
                    
                    SetSpawnedObjectMoveSpeeds(new Vector3(0, 0, 0));
                }
                running = value;
            }
        }

		float timer;

		public void Update () {
		
			if(running){
				SpawnObjects();
			}
		}

		void SpawnObjects(){

			timer -= Time.deltaTime;

			if(timer < 0){
				SpawnOneItem();
				// The next delay is drawn between minSpawnTime and maxSpawnTime; with the defaults
				// of 4 and 4 it is always 4 seconds.
				timer = GetSpawnTime();
			}
		}

		void SpawnOneItem(){

			if(randomizeItemOrder){
				SpawnRandom();
			}else{
				SpawnNextInLine();
			}
		}

		void SpawnRandom(){
			AvailableToSpawn item = AvailableToSpawn.GetRandomAvailable(objectsToSpawn);
			if(item != null){
				this.SpawnItem(item);

			}
		}
		void SpawnNextInLine(){

			// itemIndex is passed by ref, so the position in the list carries over from one spawn
			// to the next.
			AvailableToSpawn item = AvailableToSpawn.GetNextAvailable(objectsToSpawn, ref itemIndex);
			if(item != null){
				this.SpawnItem(item);
			}
		}

		void SpawnItem(AvailableToSpawn item){

			// Every spawnable item needs a MoveConstant, which is used for both its position and
			// its velocity.
			MoveConstant moveConstant = item.GetComponent<MoveConstant>();
			moveConstant.moveVector = GetItemSpeedVector();
			moveConstant.myTransform.position = itemSpawnPoint.position;
			item.Spawn();
			Debug.Log("spawning item");
			
		}

		Vector3 GetItemSpeedVector(){
			// With the defaults, 10 times (-1, 0, 0) gives (-10, 0, 0), which moves items along
			// negative x.
			return itemMoveSpeed* itemMoveVector;
		}

		void SetSpawnedObjectMoveSpeeds(Vector3 newSpeeds){
			foreach(AvailableToSpawn item in objectsToSpawn){
				if(!item.available){
					MoveConstant moveConstant = item.GetComponent<MoveConstant>();
					moveConstant.moveVector = newSpeeds;
				}
			}
		}
	
		float GetSpawnTime(){
			return UnityEngine.Random.Range(minSpawnTime, maxSpawnTime);
		}

	}
}
