/*
 * Marks a touched ObstacleBehaviour as hit so it never scores, and sends the goat into its hit
 * state.
 */
using UnityEngine;
namespace CleanRouteGame
{
	public class ObstacleHitter : MonoBehaviour 
	{
		public GoatBehaviour goatBehaviour;
		void OnTriggerEnter2D(Collider2D coll)
		{
			Debug.Log("Hit something");
			if (coll.GetComponent<ObstacleBehaviour>())
			{
				coll.GetComponent<ObstacleBehaviour>().hasBeenHit = true;	
				goatBehaviour.HitObstacle();
			}
		}
	}
}
