/*
 * One fire that burns from each PageStartEvent. ExtinguishFlame swaps it to the put-out effect and
 * flags it so bottles skip it, and afterAnimTimer seconds later it raises a PiecePlacedEvent.
 */
using UnityEngine;

public class FireSpot : MonoBehaviour {

    public AfterEffectElement firePutOutElement;
	public AfterEffectElement flameBurnElement;
	public bool afterAnimTimerRunning = false;
	/// <summary>
	/// Seconds between extinguishing and the PiecePlacedEvent, 2 by default; it is not reset after
	/// use.
	/// </summary>
	public float afterAnimTimer = 2;  
	public bool extinguished = false;
	public Transform fireTarget;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	  if(afterAnimTimerRunning)
	  {
		afterAnimTimer -= Time.deltaTime;
		if(afterAnimTimer < 0)
		{
		  afterAnimTimerRunning = false;
		  AfterAnimation();
		}
	  }    
	}

	public void ExtinguishFlame()
	{
		Debug.Log("extinguish");
		flameBurnElement.Stop();
		firePutOutElement.Play();
		extinguished = true;
		afterAnimTimerRunning = true;
	}

	void AfterAnimation()
	{
		Events.instance.Raise(new PiecePlacedEvent());
	}
	void OnEnable()
	{
		Events.instance.AddListener<PageStartEvent>(OnPageStart);

	}

	void OnDisable()
	{
		Events.instance.RemoveListener<PageStartEvent>(OnPageStart);
	}
	void OnPageStart(PageStartEvent e)
	{
		flameBurnElement.Play();
	}
}
