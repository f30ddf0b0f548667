/*
 * While enabled, plays a Sequence whenever the named string event is raised; when none is
 * assigned, the Sequence defaults to one on the same object.
 */
using UnityEngine;

public class PlaySequenceOnString : MonoBehaviour 
{
	public Sequence sequenceToPlay;
	public string str = "PlaySequence"; 
	
	private void Awake ()
	{
		if ( sequenceToPlay == null )
		{
			sequenceToPlay = GetComponent<Sequence>(); 
		}
	}
	
	private void OnEnable ()
	{
		StringEvents.instance.AddListener( str, OnString ); 
	}
	
	private void OnDisable ()
	{
		StringEvents.instance.RemoveListener(str,OnString);  
	}
	
	private void OnString( object args )
	{
		sequenceToPlay.Play(); 
	}
}
