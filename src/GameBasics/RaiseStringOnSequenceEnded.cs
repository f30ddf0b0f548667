/*
 * Forwards a Sequence's end, or only its first-loop end, as a string event through StringEvents
 * with no arguments.
 */
using UnityEngine;

namespace GameBasics
{
	public class RaiseStringOnSequenceEnded : MonoBehaviour 
	{
		public bool onLoopUseOnlyFirstEnd; 
		public Sequence sequence;
		public string str = "SequenceEnded"; 
		
		
		private void Awake ()
		{
			// Falls back to a Sequence on the same object before OnEnable subscribes.
			if ( sequence == null )
			{
				sequence = GetComponent<Sequence>();
			}
		}
		
		private void OnEnable ()
		{
			if ( onLoopUseOnlyFirstEnd )
			{
				sequence.OnSequenceEndedFirstLoop += SequenceEnded; 
			} else 
			{
				sequence.OnSequenceEnded += SequenceEnded; 
			}
		}
		
		private void OnDisable ()
		{
			// The flag must still hold its OnEnable value so that the same handler is detached.
			if ( onLoopUseOnlyFirstEnd ) 
			{
				sequence.OnSequenceEndedFirstLoop -= SequenceEnded; 
			} else {
				sequence.OnSequenceEnded -= SequenceEnded; 
			}
		}
		
		private void SequenceEnded ()
		{
			StringEvents.instance.Raise( str, null ); 
		}
	}
}
