using UnityEngine;
using UniRx;

/// <summary>
/// Plays seq on every playOnceEvery-th colouring (with 10, the tenth, the twentieth, ...), and
/// everTime plays on every colouring.
/// </summary>
public class PlayOnceEveryXColorings : MonoBehaviour {

	public int playOnceEvery = 10;
	public Sequence seq;

	int idx = 0;
	public Sequence everTime;

	System.IDisposable subscription;

	/// <summary>
	/// Subscribes on enable and disposes on disable, so a disabled object never counts colourings.
	/// </summary>
	void OnEnable () {
		subscription = ColoringManager.instance.spotColored.Subscribe(
		  x => {
			  Play();
		  }
		);
	}
	
	void OnDisable () {
		if(subscription != null)
		{
			subscription.Dispose();
			subscription = null;
		}
	}

	void Play()
	{
		// Equality test, so lowering playOnceEvery below the current idx at runtime stops seq from
		// ever playing.
		if(++idx == playOnceEvery)
		{
			idx = 0;
			seq.Play();
		}
		print("OO?" + idx);
		if(everTime != null)
		  everTime.Play();
	}
}
