using gs=UnityEngine;
namespace CleanRouteGame
{
	public class ObstacleHitter : gs.MonoBehaviour 
	{
		public GoatBehaviour goatBehaviour;
		void OnTriggerEnter2D(gs.Collider2D coll)
		{
			gs.Debug.Log("Hit something");
			// Marks the obstacle hit so it will not score afterwards.
			if (coll.GetComponent<ObstacleBehaviour>())
			{
				coll.GetComponent<ObstacleBehaviour>().hasBeenHit = true;	
				goatBehaviour.HitObstacle();
			}
		}
	}
}
