/*
 * A pooled obstacle that, each time it is enabled, tweens from its current spot to target's
 * position over timeToTake seconds and returns itself to pool on arrival. FlappyController wires
 * it to round-wide subjects: a stop signal cancels the tween and a clear signal despawns it.
 * OnDisable drops both subscriptions and the tween.
 */
using UnityEngine;
using System;
using GameBasics;
using UniRx;

using pool;

public class MoveObjectToTarget : MonoBehaviour 
{
	public float timeToTake = 5f;
	public SpawnPool pool;
	public Transform target;

    Transform myTrans;
    GameObject myGeo;
	LTDescr token;
	TimeCounter tc;
    IDisposable stopEvt;
    IDisposable clearEvt;

    /// <summary>
    /// Pause flips between pausing and resuming the tween; SpawnFromPool reaches it through
    /// SendMessage.
    /// </summary>
    bool iPause = true;

    void OnEnable()
	{
        if(myTrans == null)
        {
		   myTrans = transform;
        }
        if(myGeo == null)
        {
		   myGeo = gameObject;
        }

        token = LeanTween.move(myGeo,target.position,timeToTake)
           .setOnComplete((object v)=>{Clear();});

         
	}

    void OnDisable()
    {
        if(stopEvt!=null){stopEvt.Dispose();}
        if(clearEvt!=null){clearEvt.Dispose();}
        if(token == null){return;}
        LeanTween.cancel(token.id);
        if(tc!=null)tc.Clear();
        
    }
	
    public void Stop()
    {
        if(token != null)LeanTween.cancel(token.id);
    }

    public void Clear()
    {
        pool.Despawn(myTrans);
    }

    public void SetStop(Subject<Unit> round)
    {
        var evt = round.Subscribe(u=>{
            Stop();
            print("IStops?");
        });
        stopEvt = evt;
    }

    public void SetClear(Subject<Unit> round)
    {
        clearEvt = round.Subscribe(x=>Clear());
    }

    // toggle LeanTween
    void Pause()
    {
        if(iPause){token.pause();}else{token.resume();}
        iPause = !iPause;
    }

}
