/*
 * Plays the source sound on every current-page value except the first, and republishes Escape key
 * presses as the shared back-button event.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;


public class PageControlExtraFeatures : MonoBehaviour {


	public AudioSource source;

	bool firstTime = true;


	// Use this for initialization
	void Start () {

		PageEvents.instance.pageTurn.Subscribe (ix => {
			
		}).AddTo (gameObject);

		PageEvents.instance.currentPage.Subscribe (s => {
			// The first page value passes silently; AddTo ends this subscription when the
			// gameObject is destroyed.
			if(firstTime)
			{
				firstTime = false;
			}
			else
			{
				source.Play();
			}
		}).AddTo (gameObject);


	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKeyDown(KeyCode.Escape)){
			PageEvents.instance.androidBackBtnHit.OnNext (new UniRx.Unit());
		}

	}

}
