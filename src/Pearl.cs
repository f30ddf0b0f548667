/*
 * Slides a pearl from the first spot of a PearlArray toward the last spot, stopping before the
 * first occupied spot. It then records itself in the array and raises a PiecePlacedEvent.
 */
using UnityEngine;

public class Pearl : MonoBehaviour {

    private PearlArray pearlArray;
    private bool sliding;
    private int index;

    public SoundElement attachSound;

    public void Attach(PearlArray pearlArray) {
        this.pearlArray = pearlArray;
        transform.position = pearlArray.pearlSpots[0].position;
        sliding = true;
        // index is the last spot reached, and -1 means the pearl is still at spot 0.
        index = -1;

        if (attachSound) {
            attachSound.Play();
        }
    }


    void Start() {

    }

    void Update() {
        if (sliding) {
            // If spot 0 is already taken, the pearl stops without being recorded or raising the
            // event.
            if (pearlArray.GetPearlPlaced(index + 1) != null) {
                if (index == -1) {
                    sliding = false;
                    
                } else {
                    FinishSliding();
                }
            } else {
                // The pearl moves at 14 units per second, and the exact equality test works
                // because MoveTowards lands exactly on the target.
                transform.position = Vector3.MoveTowards(transform.position, pearlArray.pearlSpots[index + 1].position, 14 * Time.deltaTime);

                if (transform.position == pearlArray.pearlSpots[index + 1].position) {
                    // With 5 spots, reaching spot 4 from index 3 passes this test, so index
                    // becomes 4 (the last spot) and the pearl finishes there.
                    if (index >= pearlArray.pearlSpots.Count - 2) {
                        index++;
                        FinishSliding();
                    } else {
                        index++;
                    }
                }
            }
        }
    }

    void FinishSliding() {
        Debug.Log(index);
        pearlArray.SetPearlPlaced(index, gameObject);
        sliding = false;

        Events.instance.Raise(new PiecePlacedEvent());
    }
}
