/*
 * Moves this object horizontally with the mouse, shifting its local x each frame by how far the
 * pointer moved since the previous frame, starting from the first left-button press.
 */
using System;
using UnityEngine;
using UniRx;

public class MenuSwipeRedux : MonoBehaviour {

    Transform trans;
    Vector3 prevMouse;
    Vector3 deltaMouse;

    void Awake()
    {
        trans = transform;
    }

    void Start()
    {
        IObservable<long> evt = Observable.EveryUpdate()
                                          .SkipWhile(_ => ! Input.GetMouseButtonDown(0));

        evt.Subscribe(_ => {
            Vector3 startingTransPos = trans.localPosition;


            CalcMouseDelta();

            trans.localPosition = new Vector3(startingTransPos.x + deltaMouse.x, startingTransPos.y,
                startingTransPos.z);
        }).AddTo(gameObject);


    }

    void CalcMouseDelta() {
        deltaMouse = Input.mousePosition - prevMouse;

        print(deltaMouse);

        // Stored so the next frame's delta is measured from here.
        prevMouse = Input.mousePosition;
    }
}
