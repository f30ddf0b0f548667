/*
 * TimePulse publishes each frame's Time.deltaTime on a static Subject. Each TimeCounter subscribes
 * to it when constructed, adds the deltas to its own clock while not paused, and runs queued
 * callbacks once the clock passes their due time. Callbacks are removed after they run. Clear
 * drops pending callbacks, stops listening and pauses the counter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UniRx;

namespace GameBasics
{
	public class TimeCounter 
	{
		CompositeDisposable garbage = new CompositeDisposable();
		
		float time; 
		int actionCount; 
		public bool paused; 
		List<Tuple<float,Action>> delayed = new List<Tuple<float, Action>>(); 
		
		public TimeCounter ()
		{	
			TimePulse.timePulse.Subscribe(f=>{
				Pulse(f);
			}).AddTo(garbage);
		}
		
		public float T { get { return time; } }
		
		/// <summary>
		/// t is an absolute time on this counter's clock; the action fires on the first pulse where
		/// the clock is strictly greater than t.
		/// </summary>
		public void AddAction ( float t, Action cb )
		{
			delayed.Add( new Tuple<float, Action>(t, cb)); 
			actionCount = delayed.Count; 
		}
		
		public void AddActionReletive ( float t, Action cb )
		{
			AddAction(t + time,cb); 
		}
		
		public void AddActionRepeat( float t, Action cb )
		{
			// Reschedules itself before calling cb, each time relative to the clock at firing, so
			// with t = 1 a firing at 1.02 queues the next one for 2.02.
			AddActionReletive(t, ()=> { AddActionRepeat(t,cb);  cb(); }); 
		}
		
		public void Clear () 
		{
			delayed.Clear(); 
			garbage.Dispose(); 
			paused = true; 
		}
		
		void Destroy () 
		{
			delayed.Clear(); 
			garbage.Dispose(); 
		}
		
		void Pulse( float delta )
		{
			if (paused) return; 
			
			time += delta; 
			if ( actionCount != 0 )
			{
				var forget = new List<Tuple<float, Action>>(); 
				// iterate in this fasion to avoid a modified in flight error
				for ( int i = 0; i < delayed.Count; i ++ )
				{
					if ( delayed[i].Item1 < time )
					{
						delayed[i].Item2(); 
						// A callback that called Clear has emptied the list, so indexing further
						// would fail.
						if ( delayed.Count == 0 ) break;
						forget.Add(delayed[i]); 
					}
				}
				
				foreach ( var dT in forget )
				{
					delayed.Remove(dT); 
				}
				actionCount = delayed.Count; 
			}
		}
	}
	
	public class TimePulse : MonoBehaviour 
	{
		public static Subject<float> timePulse = new Subject<float>(); 
		static TimePulse instance; 
		Subject<float> _timePulse; 
		bool only = true; 
		
		void Awake(){
			instance = this; 
			timePulse = new Subject<float>(); 
			_timePulse = TimePulse.timePulse; 
		}
		
		void OnDisable()
		{
			// To ensure all garbage is cleaned up. Reactive extentions need an onCompleted event to clearn up and dispose of all 
			// children subscriptions
			_timePulse.OnCompleted();
			print("IComplete" + name); 

		}
		
		void Update () 
		{
			_timePulse.OnNext(Time.deltaTime); 
		}
	}

}
