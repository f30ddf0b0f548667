/*
 * Spawns pooled background props on timers and returns them to the pool once they leave the
 * screen. Start shuffles the prop lists, registers them with the pool and starts the spawner. It
 * also begins two five-second sweeps: one for road props that have moved left past despawnBack,
 * one for flying props that have moved right past despawnFront. StartSpawner and StopSpawner
 * rebuild or dispose the timer group, while the sweeps keep running until destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class SpawnBG : ObservableMonoBehaviour {
    public List<Transform> onRoadStationary;

    private int onRoadSt;

    public List<Transform> flying;

    private int flyingIdx;

    public List<Transform> onRoadSlow;

    public List<Transform> sideRoad;

    private int sideRoadIdx;

    public Transform onRoadPoint;

    public Transform sideRoadPoint;

    public Transform flyingPoint;

    public Transform bikePoint;

    public Transform backgroundObj;

    public float stationaryVel;

    public float flyingVel;

    public float passingVel;

    public Transform despawnBack;

    public Transform despawnFront;

    private List<Transform> backBounds = new List<Transform>();

    private List<Transform> frontBounds = new List<Transform>();

    private CompositeDisposable disposal = new CompositeDisposable();

    private Subject<Unit> onDispose = new Subject<Unit>();

    private CompositeDisposable sweeps = new CompositeDisposable();

    public override void Start() {
        // Shuffling gives a different prop order each run, and the index fields then walk the
        // lists in that order.
        onRoadStationary.Shuffle();
        flying.Shuffle();

        PoolManager.imParent = transform;

        PoolManager.AddList(onRoadStationary, 1);
        PoolManager.AddList(flying, 1);

        StartSpawner();

        var interval = Observable.Interval(TimeSpan.FromSeconds(5));
        // Only stationary road props are in backBounds, so this sweep frees them once behind
        // despawnBack.
        interval.Subscribe(_ => {
            Func<Transform, bool> p = t => {
                if(despawnBack.position.x > t.position.x) {
                    return true;
                } else {
                    return false;
                }
            };

            CheckBounds(backBounds, p);
        }).AddTo(sweeps);

        // Only flying props are in frontBounds, so this sweep frees them once ahead of
        // despawnFront.
        interval.Subscribe(_ => {
            Func<Transform, bool> p = t => {
                if(despawnFront.position.x < t.position.x) {
                    return true;
                } else {
                    return false;
                }
            };

            CheckBounds(frontBounds, p);
        }).AddTo(sweeps);

        base.Start();
    }

    /// <summary>
    /// Each spawn is parented to its anchor and sent along X by its Rigidbody2D, so every prefab
    /// here needs one for the velocity assignment to work.
    /// </summary>
    private Transform SpawnItm(Transform prefab, Transform point, float velocityX) {
        var spawn = PoolManager.Spawn(prefab);

        spawn.position = point.position;
        spawn.parent = point;
        var rb = spawn.gameObject.GetComponent<Rigidbody2D>();
        rb.velocity = new Vector3(velocityX, 0f);
        print("Spawned: " + spawn.name);
        return spawn;
    }

    public void StopSpawner() {
        // Signalling before disposing lets each road prop's onDispose hook kill its collision
        // messenger; disposing first would drop those hooks unheard.
        onDispose.OnNext(new Unit());
        disposal.Dispose();
    }

    public void StartSpawner() {
        // Disposing the previous group keeps repeated starts from stacking timers, and a new group
        // is needed because a disposed one disposes whatever is added to it.
        disposal.Dispose();
        disposal = new CompositeDisposable();
        var sp = Observable.Interval(TimeSpan.FromSeconds(5));
        sp.Subscribe(x => {
            // Every 5 seconds a stationary road prop spawns, joins the back sweep and leaves a
            // hook in the current group.
            var spawn = SpawnItm(onRoadStationary.CircularNext(ref onRoadSt), onRoadPoint, stationaryVel);
            var msgr = spawn.gameObject.GetComponent<MsgOnCollide>();

            backBounds.Add(spawn);
            onDispose.Subscribe(_ => {
                if(msgr != null) {
                    msgr.Kill();
                }
            }).AddTo(disposal);
        }).AddTo(disposal);

        var sp2 = Observable.Interval(TimeSpan.FromSeconds(25));
        sp2.Subscribe(_ => {

        }).AddTo(disposal);

        var sp3 = Observable.Interval(TimeSpan.FromSeconds(15));
        sp3.Subscribe(_ => {
            // Every 15 seconds a flying prop spawns and joins the front sweep.
            var spawn = SpawnItm(flying.CircularNext(ref flyingIdx), flyingPoint, flyingVel);

            frontBounds.Add(spawn);
        }).AddTo(disposal);

        var sp4 = Observable.Interval(TimeSpan.FromSeconds(21));
        sp4.Subscribe(_ => {

        }).AddTo(disposal);
    }

    public override void OnDestroy() {
        StopSpawner();
        sweeps.Dispose();
        base.OnDestroy();
    }

    private void CheckBounds(List<Transform> bound, Func<Transform, bool> predicate) {
        // Destroyed entries compare equal to null under Unity's overloaded ==, so they are dropped
        // first.
        bound.RemoveAll(item => item == null);
        // Matches are gathered before removal because a List cannot change while foreach walks it.
        var lst = new List<Transform>();
        foreach(var t in bound) {
            if(predicate(t)) {
                lst.Add(t);
            }
        }

        foreach(var t in lst) {
            bound.Remove(t);
            PoolManager.Despawn(t);
        }
    }
}
