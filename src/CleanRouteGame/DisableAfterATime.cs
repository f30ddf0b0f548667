/*
 * Once inert is cleared, counts time down, then deactivates its object and becomes inert again.
 */
using UnityEngine;
namespace CleanRouteGame
{
	public class DisableAfterATime : MonoBehaviour 
	{
		public float time;
		public bool inert = true;
		void Update()
		{
			if (inert)
			{
				return;
			}
			time -= Time.deltaTime;
			if (time <= 0)
			{
				inert = true;
				gameObject.SetActive(false);
			}
		}



	}
}
