/*
 * Turns a local rectangle into a world-space area by scaling it with the object's world scale and
 * offsetting it by the object's position. It can test points against that area and outline it as
 * editor gizmo lines.
 */
using UnityEngine;
using System;

namespace GameBasics
{
	public class Boundary : MonoBehaviour
	{
		/// <summary>
		/// Local-space rectangle; with scale 2 and position (10, 0), the default becomes x -90, y
		/// -50, width 200 and height 100.
		/// </summary>
		public Rect rect = new Rect( -50, -25, 100, 50 );
		
		Transform cachedTransform; 

		private void Awake( ) 
		{
			cachedTransform = transform; 
		}
		
		private void OnDrawGizmos()
		{
			Rect rect = GetTransformRect(); 
			Gizmos.DrawLine( new Vector2( rect.xMax, rect.yMax ), new Vector2( rect.xMax, rect.yMin ));
			Gizmos.DrawLine( new Vector2( rect.xMin, rect.yMax ), new Vector2( rect.xMin, rect.yMin ));
			Gizmos.DrawLine( new Vector2( rect.xMin, rect.yMax ), new Vector2( rect.xMax, rect.yMax ));
			Gizmos.DrawLine( new Vector2( rect.xMin, rect.yMin ), new Vector2( rect.xMax, rect.yMin ));
		}
		
		public Rect GetTransformRect ()
		{
			return new Rect( 
		                rect.x * transform.lossyScale.x + transform.position.x,
		                rect.y * transform.lossyScale.y + transform.position.y,
		                rect.width * transform.lossyScale.x,
		                rect.height * transform.lossyScale.y
		                );
		}
		
		
		
		/// <summary>
		/// Gives the same result as GetTransformRect but reads the transform cached in Awake, so it
		/// needs Awake to have run first.
		/// </summary>
		public Rect GetTransformRectPerformant ()
		{
			return new Rect( 
		                rect.x * cachedTransform.lossyScale.x + cachedTransform.position.x,
		                rect.y * cachedTransform.lossyScale.y + cachedTransform.position.y,
		                rect.width * cachedTransform.lossyScale.x,
		                rect.height * cachedTransform.lossyScale.y
		                );
		}
		
		public bool Contains ( Vector3 position ) 
		{
			// Only x and y are tested, since Rect.Contains ignores z.
			return GetTransformRectPerformant().Contains(position); 					
			
		}
		
	}
}
