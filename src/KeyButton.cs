/*
 * A clickable key that records its key ID in PlayerPrefs when clicked, plays its own animation and
 * sound, and after delayToPlaySequence seconds enables an animation object, plays a sequence and a
 * fade, and disables its collider. Awake hides the button if that key was already stored.
 */
using UnityEngine;

public class KeyButton: MonoBehaviour {

	public string keyID;

	bool timerRunning;
	float timer;
	public float delayToPlaySequence=1.5f;

	public GameObject AEAnimToEnable;
	public Sequence SequenceToPlay;

	public FadeInSpriteElement fadeOutElement;

	public SoundElement buttonSound;

    void Awake()
    {
        if (PlayerPrefs.HasKey("Key" + keyID))
        {
            gameObject.SetActive(false);
        }
    }

	void OnMouseDown(){

		// The running timer blocks repeated clicks until the delay has finished.
		if(!timerRunning){

			timerRunning = true;
			timer = delayToPlaySequence;

			PlayerPrefs.SetInt("Key" + keyID, 1);

			if(GetComponent<NativeAnimElement>()){

				GetComponent<NativeAnimElement>().Play();

			}

			if(buttonSound){
				buttonSound.Play();
			}
		}
	}

	void Update(){

		if(timerRunning){
			timer -= Time.deltaTime;
			if(timer < 0){
				timerRunning = false;
				if(AEAnimToEnable){
					AEAnimToEnable.SetActive(true);
				}
				SequenceToPlay.Play();
				fadeOutElement.Play();

				GetComponent<Collider2D>().enabled = false;

			}


		}
	}


}
