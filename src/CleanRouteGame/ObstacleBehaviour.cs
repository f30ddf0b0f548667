/*
 * Awards one point once this object's collider has moved fully left of the character's collider,
 * unless it was hit first. OnEnable clears both flags, so a pooled object can score again.
 */
using UnityEngine;
using GameBasics;

namespace CleanRouteGame
{
	public class ObstacleBehaviour : MonoBehaviour 
	{
		public bool hasBeenHit;
		private bool hasRaisedScore;
		private Collider2D cachedCollider;
		public Collider2D characterColliderToPassForScore;

		void OnEnable()
		{
			hasBeenHit = false;
			hasRaisedScore = false;
		}

		void Awake()
		{
			cachedCollider = GetComponent<Collider2D>();
		}

		void Update()
		{
			if (!hasRaisedScore && !hasBeenHit)
			{
				if (HasGonePastCharacter())
				{
					hasRaisedScore = true;
					CleanRouteGameManager.instance.IncrementScore();
				}
			}

		}

		bool HasGonePastCharacter()
		{
			Bounds b = cachedCollider.bounds;
			Vector3 controllerMax = b.max;

			// Example: an obstacle whose max x is 1.9 has passed a character whose min x is 2.0.
			if (controllerMax.x < characterColliderToPassForScore.bounds.min.x)
			{
				return true;
			}
			return false;
		}



	}
}
