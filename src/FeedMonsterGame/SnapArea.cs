using UnityEngine;

namespace FeedMonsterGame
{
	public enum SnapAreaType { Pot, FryingPan, Plate }

	/// <summary>
	/// A point that food snaps onto, such as a pan, pot or plate; its size comes from the collider
	/// radius.
	/// </summary>
	[RequireComponent( typeof( CircleCollider2D ) )]
	public class SnapArea : MonoBehaviour
	{
		public float Radius
		{
			get
			{ 
				return circleCollider.radius;
			}
		}
	    
	    [System.NonSerialized]
	    public Transform cachedTransform;

	    /// <summary>
	    /// Not serialized, so it is set only at runtime.
	    /// </summary>
	    [System.NonSerialized]
		public OnSnapBehaviour objectCurrentlySnapped;
	    
	    public SnapAreaType type;
	    
	    // Visual feedback for when the object is snapped on, and when it is taken off.
	    public Sequence introSequence;
	    public Sequence endingSequence;
	    // Sound that plays when something snaps.
	    public SoundElement soundElementToPlayOnSnap;
	    
	    // The parent to reparent the object to when snapping on.
	    public Transform reparentTransform;
	    
	    public bool affectsTimer;		// If true, toggle timer when snapping on something.
	    
	    private CircleCollider2D circleCollider;
	    
	    #region Public Methods
	    
	    // Called when the object is snapped on.
	    public void OnSnap()
	    {
	    	// The snap sound is optional; with no element set the snap is silent.
	    	if( soundElementToPlayOnSnap )
	    		 soundElementToPlayOnSnap.Play();
	    
	    }
	    #endregion
	    
	    #region Unity Callbacks
		private void Awake()
	    {
	    	cachedTransform = transform;

			circleCollider = GetComponent<CircleCollider2D>();
			
			// Disable the collider so it doesn't impact alt stuff and isn't visible.
			circleCollider.enabled = false;			
	    }
	    
	    private void Start()
	    {
	    	// Add itself to the gameManager's snapAreas list.
	    	FeedMonsterGameManager.instance.snapAreas.Add( this );
	    	
	    	// The plate area publishes its transform for GoingToPlateState. With several plate
	    	// areas, the last one to start wins.
	    	if( type == SnapAreaType.Plate )
		    	FeedMonsterGameManager.instance.plateTransform = transform;
	    }
	    #endregion
	}
}
