/*
 * Makes this object follow its target's x in one direction only. When the target's x decreases,
 * this object shifts left by the same amount; when it increases, only the reference point moves.
 * LateUpdate polls the target through ObserveValue.Check, and each enable rebuilds the
 * subscriptions.
 */
using System;
using UnityEngine;
using UniRx;
using GameBasics;

public class FolowInOneDirection : MonoBehaviour
{
    public enum Direction
    {
        xmin,
        xmax,
        ymin,
        ymax
    }

    public Transform targetToFollow;
    public Direction direction;
    private ObserveValue<float> obsTarget;
    private float lastObserved;

    private CompositeDisposable clean = new CompositeDisposable();

    void OnEnable()
    {
        Init();
    }

    void LateUpdate()
    {
        obsTarget.Check();
    }

    void OnDisable()
    {
        clean.Dispose();
    }

    public void Init()
    {
        // Disposing the old set first stops repeated enables from stacking duplicate handlers.
        clean.Dispose();
        clean = new CompositeDisposable();


        Func<float> getter = () => targetToFollow.position.x;

        lastObserved = getter();
        obsTarget = new ObserveValue<float>(getter);


        obsTarget.OnChange
            .Where(x => x < lastObserved)
            .Subscribe(x =>
                {
                   
                    // For example, with lastObserved 5 and the target moving to 3, this object
                    // moves 2 units left.
                    transform.position = new Vector3(transform.position.x - (lastObserved - x), transform.position.y, transform.position.z);
                    lastObserved = x;
                }).AddTo(clean);

        obsTarget.OnChange
            .Where(x => x > lastObserved)
            .Subscribe(x =>
            {
                lastObserved = x;
            }).AddTo(clean);
    }
}
