/*
 * Play snaps this object to startPos and, after waitToStart seconds, tweens it to endPos with
 * LeanTween over timeToReachEnd seconds.
 */
using System;
using UnityEngine;

public class MoveToPositionAndScaleElement : Element
{
    public Transform startPos;
    public Transform endPos;
    public float timeToReachEnd = 1;
    public GameObject enableObjOnPlay;
    public bool disableWhenDone;

    private Action act = () => { };
    public float waitToStart;
    private float timeFromPlay;

    public override void Play()
    {
        timeFromPlay = 0;
        transform.position = startPos.position;
        if (enableObjOnPlay != null)
        {
            enableObjOnPlay.SetActive(true);
        }

        // act runs only once per Play: Update calls it every frame after the wait, and it replaces
        // itself with a no-op after starting the tween. One Play therefore starts exactly one
        // tween.
        act = () =>
                  {
                      var li = LeanTween.move(this.gameObject, endPos.position, timeToReachEnd).setEase(LeanTweenType.easeInOutExpo);
                      if (disableWhenDone)
                      {
                          li.setOnComplete(() => enableObjOnPlay.SetActive(false));
                      }
                      act = () => { };
                  };
    }

    void Update()
    {
        timeFromPlay += Time.deltaTime;
        if (timeFromPlay > waitToStart)
        {
            act();
        }
    }
}
