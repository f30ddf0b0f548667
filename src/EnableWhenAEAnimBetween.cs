/*
 * Every half second while enabled, a TimeCounter action shows enableGeo when aeAinim's current
 * frame is between start and end inclusive, and hides it otherwise.
 */
using UnityEngine;

using GameBasics;

public class EnableWhenAEAnimBetween : MonoBehaviour 
{
	public AfterEffectAnimation aeAinim;
	public int start;
	public int end;
	public GameObject enableGeo;
	
	TimeCounter tc;
	
	void OnEnable()
	{
		tc = new TimeCounter();
		tc.AddActionRepeat(0.5f,()=>{
			Play();
		});
	}
	
	void OnDisable()
	{
		tc.Clear();
	}
	
	void Play()
	{
		int cr = aeAinim.currentFrame;
		if(cr >= start && cr <= end)
		{
			enableGeo.SetActive( true );
		}
		else
		{
			enableGeo.SetActive( false );
		}
	}
}
