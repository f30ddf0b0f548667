/*
 * Turns each snap reported by the required SnapToSpot into a piece-placed event naming this object
 * and its game type, hooked in Awake using the sibling component when none is assigned.
 */
using UnityEngine;
using uFrame.MVVM.Bindings;

[RequireComponent (typeof (GameBasics.SnapToSpot))]
public class ScoreOnSnap : MonoBehaviour {
    public GameBasics.SnapToSpot snapToSpot;

    public GameType gameType;

    void Awake() {
        if(snapToSpot == null)
            snapToSpot = GetComponent<GameBasics.SnapToSpot>();
        snapToSpot.snappedToSpotEvent += HandleSnap;
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    void HandleSnap (Transform spot) {
        var e = new PiecePlacedEvent();
        e.objectPlaced = gameObject;
        e.gameType = gameType;
        Events.instance.Raise(e);
    }
}
