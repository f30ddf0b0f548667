using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// Counts down foodRespawnTime, then respawns the food.
	/// </summary>
	internal class WaitingToRespawnState : FSMState<OnSnapBehaviour>
	{
		// How long before the food respawns
		private float respawnTimer;
		
		// Constructor
		public WaitingToRespawnState()
		{
			
		}
		
		public override void Init()
		{
			// Determine how long we should wait before respawning
			respawnTimer = FeedMonsterGameManager.instance.foodRespawnTime;
		}
		
		public override void Update ()
		{
			respawnTimer -= Time.deltaTime;
			
			// Respawn is called every frame once the timer is below zero, until the state changes.
			if( respawnTimer < 0 )
			{
				owner.Respawn();
			}
		}
	}
}
