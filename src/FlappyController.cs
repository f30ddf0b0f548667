/*
 * Runs the flappy minigame as a state machine. GamePreStart waits for a tap, Round spawns
 * obstacles on a shrinking interval and counts score, Die stops play after a trigger hit, and
 * RoundReset brings the character back and waits for the next tap. Taps reach the states only
 * through signalState, and two Rx subjects let the controller stop or despawn every mover
 * subscribed in SpawnTargets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using TMPro;

using GameBasics;
using pool;

public class FlappyController : MonoBehaviour 
{


    public FiniteStateMachine<FlappyController> state;
    public FlappyCaracter character;
	public List<string> air;
	public List<string> ground;
    Queue<string> qAdir = new Queue<string>();
    Queue<string> qGround = new Queue<string>();

    public Transform airSpawn;
    public Transform groundSpawn;
    public SpawnPool pool;

    public float spawnDelay = 1f;
    public float spawnDelayInflate = 2f;
    public float decPerPointFive = 0.05f;
    public float sandStormDelay = 20f;
    public float tumbleWeedDelay = 30f;

    public float fallTime;
    public float riseTime;
    public float restTime;

    /// <summary>
    /// Flips after each spawn so that air and ground obstacles alternate, with ground first.
    /// </summary>
    bool airOrGround;

    Subject<Unit> dieStopMoving = new Subject<Unit>();
    Subject<Unit> clearSpawned = new Subject<Unit>();
    public Sequence die;
    public Sequence roundStart;
    public Sequence preRoundStart;
    public Sequence roundStartText;
    public Sequence playSandStorm;
    public Sequence playTumbleWeed;
    TimeCounter tc;

    /// <summary>
    /// One-shot tap handler: a state arms it, Update runs it on the next mouse press and then
    /// resets it to a no-op, so taps do nothing when no handler is armed.
    /// </summary>
    Action signalState = ()=>{};

    List<MoveObjectToTarget> actives = new List<MoveObjectToTarget>();
    public TextMeshPro scoreText;

	void Start () 
	{
        air.Shuffle();
        ground.Shuffle();

        state = new FiniteStateMachine<FlappyController>(this);
        state.ChangeState(new GamePreStart());
	}

    void OnDisable()
    {
        if(tc!=null) tc.Clear();
        dieStopMoving.OnCompleted();
        clearSpawned.OnCompleted();
    }

    void Update () 
    {
        state.Update();
        if( Input.GetMouseButtonDown(0))
        {
            signalState();
            signalState = ()=>{};
        }
    }


    void ClearSignal(){signalState = ()=>{};}
    #region StateMembers

    string NextAir()
    {
        // An empty queue is refilled from the full list, which repeats the shuffled order; an
        // empty list would make Dequeue throw.
        if(qAdir.Count == 0)
        {
            qAdir = new Queue<string>(air);
        }
        return qAdir.Dequeue();
    }

    string NextGround()
    {
        if(qGround.Count == 0)
        {
            qGround = new Queue<string>(ground);
        }
       return qGround.Dequeue();
    }

    void SpawnTargets()
    {
        MoveObjectToTarget m = null;

        if(airOrGround)
        {
            var comp = pool.Spawn(NextAir());
            comp.position = airSpawn.position;
            comp.SetParent(airSpawn);
            m  = comp.GetComponent<MoveObjectToTarget>();
        }
        else
        {
            var comp = pool.Spawn(NextGround());
            comp.position = groundSpawn.position;
            comp.SetParent(groundSpawn);
            m  = comp.GetComponent<MoveObjectToTarget>();
        }

        airOrGround = !airOrGround;
        // Subscribing the mover to both subjects lets Die or GroundHit stop it and lets
        // RoundReset.Close despawn it.
        m.SetStop(dieStopMoving);
        m.SetClear(clearSpawned);
    }

    public void RoundEnd()
    {
        // This is ignored while the round is already dying or resetting, so repeated trigger
        // contacts don't re-enter Die.
        if(state.State.GetType() == typeof(Die) || state.State.GetType() == typeof(RoundReset)){return;}
        state.ChangeState(new Die());
    }

    public void GroundHit()
    {
        // From any state other than Die, a ground hit goes to RoundReset and still runs the death
        // steps through DoDie; from Die it simply moves on.
        if(state.State.GetType() != typeof(Die))
        {
            RoundReset reset = new RoundReset();
            state.ChangeState(reset);
            reset.DoDie();
        }
        else
        {
            state.ChangeState(new RoundReset());
        }

        // RoundReset.Init has usually just started die, so it is played only if idle; the stop
        // signal is sent again either way.
        if(!die.IsPlaying){die.Play();}
        dieStopMoving.OnNext(new Unit());
    }
    #endregion

    public class GamePreStart : FSMState<FlappyController>
    {
        public override void Init()
        {
            owner.signalState = ()=>{
                myMachnie.ChangeState(new Round());
                print("SignalHit");
            };
            owner.preRoundStart.Play();
        }
        
        public override void Close(){}
    }

    public class Round : FSMState<FlappyController>
    {
        int score;
        float inflatedDelay;

        public override void Init()
        {
            // The spawn interval starts at spawnDelayInflate and drops by decPerPointFive each
            // half second while it is above spawnDelay. With the defaults 2, 0.05 and 1, it
            // reaches about 1 after 20 ticks.
            inflatedDelay = owner.spawnDelayInflate;
            // inf Obstacles
            AddDelay(inflatedDelay,()=>{DoSpawn();});
            AddDelay(0.5f,()=>{owner.character.EnableControll();});
            owner.tc = new TimeCounter();
            owner.tc.AddActionRepeat(0.5f,()=>{
                // The score is shown before it is incremented, so the displayed value lags the
                // counter by one.
                owner.scoreText.text = score.ToString() + "  M";
                score++;
                if(owner.spawnDelay < inflatedDelay)
                {
                    inflatedDelay -= owner.decPerPointFive;
                    print(inflatedDelay);
                }
            });
            owner.roundStartText.Play();
            AddDelay(owner.sandStormDelay,()=>{owner.playSandStorm.Play();});
            AddDelay(owner.tumbleWeedDelay,()=>{owner.playTumbleWeed.Play();});
        }

        public override void Close()
        {
            owner.tc.Clear();
        }

        void DoSpawn()
        {
            owner.SpawnTargets();
            // Each spawn schedules the next one with the current interval, so a shorter interval
            // takes effect from the following spawn.
            AddDelay(inflatedDelay,()=>DoSpawn());
        }
    }

    public class Die : FSMState<FlappyController>
    {
        public override void Init()
        {
            owner.character.DisableControll();
            print("Die");
            // Movers stop but stay on screen; despawning waits for RoundReset.Close.
            owner.dieStopMoving.OnNext(new Unit());
        }

        public override void Close()
        {
        }
    }

    public class RoundReset : FSMState<FlappyController>
    {
        public override void Init()
        {
            print("reset");
            // After restTime the character climbs back over riseTime, and the tap is armed for the
            // next Round only once that climb should be done.
            AddDelay(owner.restTime,()=>{owner.character.SetStart(owner.riseTime);});
            AddDelay(owner.riseTime + owner.restTime,()=>{owner.signalState = ()=>{
                myMachnie.ChangeState(new Round());
                print("SignalHit");
            };});
            owner.die.Play();
        }

        public void DoDie()
        {
            owner.character.DisableControll();
            owner.dieStopMoving.OnNext(new Unit());
        }

        public override void Close()
        {
            // Leaving the reset despawns every subscribed mover before the next Round starts.
            owner.clearSpawned.OnNext(new Unit());
            owner.roundStart.Play();
        }

        void Clear()
        {
            foreach(var m in owner.actives)
            {
                m.Clear();
            }
            owner.actives.Clear();
            owner.ClearSignal();
        }
    }
}
