/*
 * Runs the cow-grooming game. Init builds tagged holders, two cow targets and one draggable per
 * cowA entry wired to OnSnapBehaviour. Each accepted snap raises MatchEvent, which increments
 * score here. OnSnapBehaviour then takes a follow-up from GetAfterAE that plays bottle, particle
 * and sound elements according to score, with victory on the sixth match. Delays use Invoke by
 * method name, so renaming ParticleInc or PlayVictory fails without a compile error.
 */
using UnityEngine;
using System.Collections.Generic;
using GameBasics;
using System;

namespace groomCow
{
	/// <summary>
	/// One draggable's sprite, plus the sequences it plays on cow A and, if set, on cow B.
	/// </summary>
	[Serializable]
	public class SpriteSequencePair 
	{
		public Sprite dragItem; 
		public Sequence sequenceToPlay; 
		public Sequence sequenceToPlayForB; 
	}
	
	
	public class MatchEvent : GameEvent{}
	public class MisMatchEvent : GameEvent{}
	public class AEDone : GameEvent{}
	
	
	public class GroomCowManager : EditModeBase
	{
		
		public List<SpriteSequencePair> cowA= new List<SpriteSequencePair>(); 
		public GameObject bucketsToEnable; 
		public List<Element> bottleAnims = new List<Element>(); 
		public List<Element> particleAnims = new List<Element>(); 
		public float maxDistanceToInit = 7.0f; 
		public Element bottleSFX;
		public float particleAnimSpeed = 0.2f; 
		public Sequence victorySequence;
		public bool playMatchSequenceOnVictory; 
		int score; 
		
		public bool waitTimeBeforeVictorySequence; 
		public float timeToWaitForVictory; 
		public bool useLastMatchSequenceDurationForTime; 
		bool waitingForVictory; 
		float victoryTimer; 
		
		
		
		TaggedGeoAccessor<Transform> dragItems; 
		TaggedGeoAccessor<Transform> snapTargets; 
			
		
		public override void Awake ()
		{
			// just init these lensed values as free
			OnSnapBehaviour.animationIsPlayingA = new LensedValue<OnSnapBehaviour.ActionType>(OnSnapBehaviour.ActionType.free); 
			OnSnapBehaviour.animationIsPlayingB = new LensedValue<OnSnapBehaviour.ActionType>(OnSnapBehaviour.ActionType.free); 
		}
		
		public override void Start()
		{
			
			
		}
		
		public override void Init ()
		{
			
			base.Init (); 
			int num = 0;
			
			// Accessors are created once and reused on later Init calls; any missing holder object
			// is then created under this object with the matching tag.
			if ( dragItems == null || snapTargets == null )
			{
				dragItems = new TaggedGeoAccessor<Transform> ( "Drag Item Holder" ); 
				snapTargets = new TaggedGeoAccessor<Transform> ( "Snap Target Holder" ); 	
			}
			
			if ( ! dragItems.exists )
			{
				var tmp = new GameObject("dragItems");
				tmp.tag = "Drag Item Holder"; 
				tmp.transform.SetParent(transform); 
			}
			
			if ( ! snapTargets.exists ) 
			{
				var tmp = new GameObject("snapTargets");
				tmp.tag = "Snap Target Holder"; 
				tmp.transform.SetParent(transform); 
			}
				
			print (snapTargets.gameobject); 
			print ( snapTargets.transform); 
						
			
			var targetA =  BasicObjectGeneration.EnsureChildExists(snapTargets.transform,"cowA", typeof(CowRecivedThis)); 
			var targetB =  BasicObjectGeneration.EnsureChildExists(snapTargets.transform,"cowB", typeof(CowRecivedThis)); 
			
			
		
			num = GenDraggables(cowA, num, targetA.transform,targetB.transform);
		}
		
		// Update is called once per frame
		public override void Update ()
		{
			
			base.Update ();
		}
		
		/// <summary>
		/// Returns count plus the number of pairs. A second SnapToSpot for cow B is added only when
		/// the pair has a B sequence, so other items snap only to cow A.
		/// </summary>
		int GenDraggables ( List<SpriteSequencePair> lst, int count, Transform target, Transform targetB ) 
		{
			foreach ( var pair in lst ) 
			{
				var sprite = pair.dragItem;  
				var item = BasicObjectGeneration.GenerateDragable( sprite, count, dragItems.transform, typeof(OnSnapBehaviour), null); 
				var snapSpot = item.GetComponent<SnapToSpot>() ;
				snapSpot.spot = target; 
				snapSpot.maxDistance = maxDistanceToInit; 
				
				if ( pair.sequenceToPlayForB != null )
				{
					var snapSpotB = item.AddComponent<SnapToSpot>() ; 
					snapSpotB.spot = targetB; 
					snapSpotB.maxDistance = maxDistanceToInit; 
					
				}
				
				var onSnap = item.GetComponent<OnSnapBehaviour>(); 
				onSnap.pair = pair; 
				onSnap.targetA = target.gameObject; 
				onSnap.targetB = targetB.gameObject; 
				count++; 
			}
			return count; 
		}
		
		
		void OnEnable ()
		{
			Events.instance.AddListener<MatchEvent>(OnMatchEvent); 
			Events.instance.AddListener<MisMatchEvent>(OnMisMatchEvent); 
		}
		
		void OnDisable ()
		{ 
			Events.instance.RemoveListener<MatchEvent>(OnMatchEvent);
			Events.instance.RemoveListener<MisMatchEvent>(OnMisMatchEvent);
		}
		
		void OnMatchEvent ( MatchEvent e )
		{
			score++; 
			if ( score == 4 ) 
			{
				bucketsToEnable.SetActive( true ); 
			}
			
		}
		
		/// <summary>
		/// Picks the follow-up from score at call time. Score 2 plays bottle 0 with particle 0;
		/// score 4 plays bottle 1 with particles 0 to 1; score 5 plays bottle 2 with particles 0 to
		/// 2; score 6 plays bottle 3 with particles 0 to 3 and then victory. Scores 1 and 3 do
		/// nothing.
		/// </summary>
		public Action GetAfterAE ()
		{
			Action act = () => {}; 
			
			print (score); 
			if ( score == 6 ) 
			{
				return () => {
					bottleAnims[3].Play(); 
					ParticleIncStart(3); 
					bottleSFX.Play(); 
					OnVictory();
				}; 
			}
			
			if ( score % 2 == 0 && score <= 4 )
			{
				// Copies score so the delayed action uses the score at selection time, not at run
				// time.
				var sc = score; 
				return () => {
					bottleSFX.Play(); 
					bottleAnims[(sc/2)-1].Play(); 
					ParticleIncStart(( sc /2 ) -1 ); 
				}; 
			}
			
			if ( score == 5 ) 
			{
				return () => {
					bottleSFX.Play(); 
					// CancelInvoke with no name stops every pending Invoke on this component,
					// including a running particle chain.
					CancelInvoke();
					bottleAnims[2].Play(); 
					ParticleIncStart(2); 
				}; 
			}
			
			return act; 
		}
		
		void OnMisMatchEvent ( MisMatchEvent e )
		{
			
		}
		
		void OnVictory ()
		{
			
			if ( ! waitTimeBeforeVictorySequence ) 
			{
				PlayVictory(); 
			} else 
			{
				Invoke ( "PlayVictory", timeToWaitForVictory ); 
			}
		}
		
		void DelayPlay()
		{
			bottleAnims[2].Play(); 
			ParticleIncStart(2); 
			bottleSFX.Play(); 
		}
		
		void PlayVictory()
		{
			if ( victorySequence ) victorySequence.Play(); 
			AnalyticsEvents.GameWin("008"); 
		}
		
		
		int pIdx, pNum; 
		static Action aqd; 
		
		/// <summary>
		/// Restarts the chain; cancelling the pending ParticleInc first keeps two chains from
		/// interleaving.
		/// </summary>
		void ParticleIncStart ( int num )
		{
			pNum = num; 
			pIdx = 0; 
			
			CancelInvoke("ParticleInc"); 
			ParticleInc(); 
		}
		
		void ParticleInc()
		{
			particleAnims[pIdx].Play(); 
			pIdx++; 
			// Plays indices 0 through pNum inclusive; with pNum 2 and speed 0.2, they start at 0,
			// 0.2 and 0.4 seconds.
			if ( pIdx <= pNum ) Invoke ( "ParticleInc", particleAnimSpeed); 
		}
		
		void OnDestroy()
		{
			
		}
		
	}
}
