/*
 * Flips a card with two horizontal scale tweens. On selection or success the card squeezes to zero
 * width, then the animation object grows back to its original width. A mismatch runs the reverse.
 * Awake records both original scales and starts the animation object at zero width.
 */
using UnityEngine;

public class ScaleOnSelect : MonoBehaviour {
    public MatchItem matchItem;
    public GameObject animation;

    private Vector3 origionalScaleAnim;
    private Vector3 origionalScaleCard;

    public bool selected;

    public float animTime = .4f;

    /// <summary>
    /// Awake runs before OnEnable, so matchItem is resolved before its events are subscribed.
    /// </summary>
    private void Awake() {
        if(matchItem == null) {
            matchItem = GetComponent<MatchItem>();
        }

        origionalScaleAnim = animation.transform.localScale;
        origionalScaleCard = transform.localScale;
        animation.transform.localScale = new Vector3(0, origionalScaleAnim.y, origionalScaleAnim.z);
    }

    private void OnEnable() {
        matchItem.SelectedEvent += OnSelected;
        matchItem.MisMatchEvent += OnUnselect;
        matchItem.SuccessEvent += OnSelected;
    }

    private void OnDisable() {
        matchItem.SelectedEvent -= OnSelected;
        matchItem.MisMatchEvent -= OnUnselect;
        matchItem.SuccessEvent -= OnSelected;
    }

    private void OnSelected() {

        // While selected is true, selection and success start no tween.
        if (selected) { return; }
        LeanTween.scaleX(this.gameObject, 0, animTime).setOnComplete(OnCompleteSelect);

        
        print("Selected:" + gameObject.name);
    }

    private void OnCompleteSelect() {
        LeanTween.scaleX(animation, origionalScaleAnim.x, animTime);
    }

    private void OnCompleteUnSelect() {
        LeanTween.scaleX(this.gameObject, origionalScaleCard.x, animTime);
    }

    private void OnUnselect() {
        LeanTween.scaleX(animation, 0, animTime).setOnComplete(OnCompleteUnSelect);
        print("Unselected:" + gameObject.name);
    }
}
