using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// A circle the item may return to; its size comes from the collider radius.
	/// </summary>
	[RequireComponent( typeof( CircleCollider2D ) )]
	public class SafeArea : MonoBehaviour
	{
		public float Radius
		{
			get
			{ 
				// Radius is read from the collider even though the collider is disabled in Awake.
				return circleCollider.radius;
			}
		}
	    
	    [System.NonSerialized]
	    public Transform cachedTransform;
	    
	    private CircleCollider2D circleCollider;
	    
	    private void Awake()
	    {
	    	cachedTransform = transform;
	    	
			circleCollider = GetComponent<CircleCollider2D>();
			
			// Disable the collider so it doesn't impact alt stuff and isn't visible.
			circleCollider.enabled = false;			
	    }
	    
	    private void Start()
	    {
	    	// Add itself to the gameManager's safeAreas list.
	    	FeedMonsterGameManager.instance.safeAreas.Add( this );
	    }
	}
}
