/*
 * Reacts when a draggable is snapped onto a cow. A snap is accepted only when that cow's shared
 * flag reads free and the cow has not yet received an item with this object's name. An accepted
 * snap raises MatchEvent, plays the pair's sequence, adds a lens yielding myAction to the cow's
 * flag until the sequence stops, and schedules the manager's follow-up after the sequence length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameBasics;

namespace groomCow
{
	public class OnSnapBehaviour : MonoBehaviour 
	{
		
		public enum ActionType{ hay, scrub, milk, free }
		public ActionType myAction;  
		List<SnapToSpot> snapToSpot ; 
		public SpriteSequencePair pair; 
		public GameObject targetA, targetB; 
		
		CowRecivedThis cowA, cowB; 
		
		public static LensedValue<ActionType> animationIsPlayingA;
		public static LensedValue<ActionType> animationIsPlayingB;
		LenseToken token; 
		GroomCowManager manager; 
		Action act; 
		void Awake ()
		{
			snapToSpot = new List<SnapToSpot>(GetComponents<SnapToSpot>());
			cowA = targetA.GetComponent<CowRecivedThis>(); 
			cowB = targetB.GetComponent<CowRecivedThis>(); 
			
			manager = GameObject.FindGameObjectWithTag("GameRoot").GetComponent<GroomCowManager>(); 
			
		}
		
		void Start()
		{
			
		}
		
		void OnEnable ()
		{
			foreach ( var snapper in snapToSpot )
			{
				snapper.snappedToSpotEvent += OnSnappedToSpot; 
			}
		}

		void OnDisable()
		{
			foreach ( var snapper in snapToSpot )
			{
				snapper.snappedToSpotEvent -= OnSnappedToSpot; 
			}
		}
		
		/// <summary>
		/// Any snap target other than cow A is handled as cow B.
		/// </summary>
		void OnSnappedToSpot ( Transform spot )
		{
			if ( targetA == SnapToSpot.lastSnapTarget )
			{
				if ( animationIsPlayingA.GetValue() != ActionType.free ) 
				{
					return; 
				}
				
				// HasRecived also records the name, so it runs after the busy check; a drop
				// refused while the cow is busy can be retried later.
				if ( cowA.HasRecived(name)) 
				{
					return; 
				}
				
				Events.instance.Raise( new MatchEvent() ); 
				
				act = manager.GetAfterAE(); 
				
				Invoke( "DoAction", pair.sequenceToPlay.lenghtSeconds); 
	
				pair.sequenceToPlay.Play(); 
				// The lens stays on the shared flag until actionOnStop removes its token, so other
				// items are refused on this cow meanwhile.
				token = animationIsPlayingA.AddLens( new Lens<ActionType>( 0, (_) => myAction )); 

				pair.sequenceToPlay.actionOnStop = () => { token.Remove(); }; 
			} else 
			{
				if ( animationIsPlayingB.GetValue() != ActionType.free ) 
				{
					return; 
				}
				
				if ( cowB.HasRecived(name) ) 
				{
					return; 
				}
				
				Events.instance.Raise( new MatchEvent() ); 
							
				act = manager.GetAfterAE(); 
				
				pair.sequenceToPlayForB.Play(); 
				Invoke( "DoAction", pair.sequenceToPlay.lenghtSeconds); 

				
				
				var lens = new Lens<ActionType>( 0, (_) => myAction ); 
				
				token = animationIsPlayingB.AddLens( lens ); 

				pair.sequenceToPlayForB.actionOnStop = () => {  token.Remove(); }; 
			}
			
			// All SnapToSpot components sit on this object, so this deactivates the item itself,
			// which also unsubscribes it through OnDisable.
			snapToSpot[0].gameObject.SetActive(false); 
		}
		
		
	    
		void DoAction() 
		{
			act(); 
		} 
		
		void OnWrongSpot ( Transform wrongSpot )
		{
			
		}
		
	}
}
