/*
 * When a GameFinishedEvent for the configured game type arrives, plays an element, first stopping
 * an optional other one. If none is assigned, it uses the Element on the same object. It listens
 * only while enabled.
 */
using UnityEngine;

public class PlayElementOnGameFinish : MonoBehaviour {

    public Element elementToPlay;

    public Element elementToStop;

    public GameType gameType;

    protected void Start() {
        if (elementToPlay == null) {
            elementToPlay = GetComponent<Element>();
        }
    }

    protected void OnEnable() {
        Events.instance.AddListener<GameFinishedEvent>(OnGameFinished);
    }
    protected void OnDisable() {
        Events.instance.RemoveListener<GameFinishedEvent>(OnGameFinished);
    }

    private void OnGameFinished(GameFinishedEvent e) {
        if (e.gameType == gameType) {
            Debug.Log("game finished called");
            if (elementToStop != null) {
                elementToStop.Stop();
            }
            elementToPlay.Play();
        }
    }
}
