using UnityEngine;

namespace FeedMonsterGame
{
	/// <summary>
	/// A clickable timer that tells the manager it was clicked and toggles its sequence.
	/// </summary>
	public class Timer : MonoBehaviour
	{
		public Sequence timerSequence;
		
		private void OnMouseDown()
		{
			FeedMonsterGameManager.instance.TimerClickedOn();
			
			// Toggle the playing state of the sequence
			if( timerSequence.IsPlaying )
				timerSequence.StopAll();
			else
				timerSequence.Play();
		}
	}
}
