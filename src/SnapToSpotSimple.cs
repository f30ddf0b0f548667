/*
 * Lets a draggable piece land on its target. When the mouse is released within snapDistance of the
 * spot on both X and Y, the piece hides and the spot shows. An optional jiggle and snap sound then
 * play, and a piece-placed event is raised.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

[RequireComponent (typeof (GameBasics.Selectable))]
public class SnapToSpotSimple : MonoBehaviour {

    public float snapDistance = 5f;
    
    public Transform spot;

    public bool jiggleOnSnap;

    GameBasics.Selectable selectable;

    public AudioSource snapAudio;

    private float originalVolume;

	// Use this for initialization
	void Start () {
        selectable = GetComponent<GameBasics.Selectable>();
        selectable.mouseReleasedEvent += OnMouseReleased;
        if(!snapAudio) {
            snapAudio = spot.GetComponent<AudioSource>();
        }

        if(snapAudio) {
            originalVolume = snapAudio.volume;
            // Volume follows the effects setting scaled from the volume read at start, so a
            // setting of 0.5 halves it.
            SoundEvents.instance.volSfx.Subscribe(val => {
                snapAudio.volume = originalVolume * val;
            }).DisposeWith(gameObject);
        }
	}
    void OnMouseReleased () {
        // Each axis is tested on its own, so the snap area is a square: with the default 5, a
        // piece 4 units off in both X and Y still snaps.
        if(Mathf.Abs(transform.position.x - spot.position.x) < snapDistance &&
            Mathf.Abs(transform.position.y - spot.position.y) < snapDistance) {
            spot.gameObject.SetActive(true);
            gameObject.SetActive(false);
            GameBasics.Jiggle jiggle = jiggleOnSnap ? spot.GetComponent<GameBasics.Jiggle>() : null;
            if(jiggle) jiggle.StartJiggle();
            if(snapAudio) {
                Debug.Log("Playing snap audio " + snapAudio.gameObject.name);
                // Pitch varies between 0.8 and 1.2 on each snap.
                snapAudio.pitch = Random.Range(0.8f, 1.2f);
                snapAudio.Play();
            }

            Events.instance.Raise(new PiecePlacedEvent());
        }
    }

    void OnDisable() {
        // A successful snap disables this object, which runs this and removes the release handler.
        selectable.mouseReleasedEvent -= OnMouseReleased;
    }
}
