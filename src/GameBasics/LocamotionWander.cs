/*
 * Moves an AI body by pushing its Rigidbody2D along a direction taken from a rotating queue, and
 * turns it on collisions or when it stops making progress. StaticWall broadcasts every wall
 * collision and trigger entry through static subjects; each enabled LocamotionWander reacts only
 * to reports about its own object. A two-state machine drives motion: IsWandering applies force on
 * every FixedUpdate, while Stopped only halts the animation. Directions advance through ChangeDir,
 * which is called from OnEnable, the stuck check, OnCollision and itself.
 */
using UniRx;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using camera;
using alnerel;
using uFrame.MVVM.Bindings;

public class VectorDirections
{
    public static Vector2 north = new Vector2(0, 1);
    public static Vector2 south = new Vector2(0, -1);

    public static Vector2 east = new Vector2(1, 0);
    public static Vector2 west = new Vector2(-1, 0);
}

public class StaticWall : MonoBehaviour
{
    /// <summary>
    /// These subjects are shared by all walls and listeners, so a subscriber sees every hit in the
    /// scene and must filter for its own object.
    /// </summary>
    public static Subject<Collision2D> wallHit = new Subject<Collision2D>();
    public static Subject<Collider2D> invisHit = new Subject<Collider2D>();


    void OnCollisionEnter(Collision collision)
    {
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        wallHit.OnNext(coll);

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        invisHit.OnNext(coll);
    }
    
}

namespace GameBasics
{

    /// <summary>
    /// Mandatory - Drives the body
    /// </summary>
    public class LocamotionWander : AILocamotion
    {

        public WanderType wander;

        BoxCollider2D box;
        Rigidbody2D rb2d;
        public Vector2 moveDirect;
        FiniteStateMachine<LocamotionWander> state;
        TimeCounter tc;
        CompositeDisposable hits = new CompositeDisposable();

        /// <summary>
        /// Position of the last check that showed real progress; lastTime holds the time of that
        /// check.
        /// </summary>
        Vector3 lastPos;


        public enum WanderType
        {
            clockwise,
            counterClockwise,
            random,
            bEastWest,
            bNorthSouth,
        }

        void Start()
        {
            box = motionRoot.GetComponent<BoxCollider2D>();
            rb2d = motionRoot.GetComponent<Rigidbody2D>();

            t = transform;
            lastPos = t.position;
            lastTime = Time.time;

            // The first OnEnable runs before Start, and its ChangeDir has already built and
            // rotated the queue; this call rebuilds it. With a clockwise queue, moveDirect is
            // already north, so the next ChangeDir meets north again and schedules one more call
            // to move on.
            SetDirections();
        }








        public FourPointShift anims;
        public Element hitSomething;


        public GameObject levelNode;

        float lastTime;
        Transform t;

        /// <summary>
        /// ChangeDir takes the head and puts it back at the tail, so the directions repeat in queue
        /// order.
        /// </summary>
        Queue<Vector2> wanderDirect = new Queue<Vector2>();

        void Update()
        {
            
        }


        /// <summary>
        /// Random queues the four directions in a shuffled order.
        /// </summary>
        void SetDirections()
        {
            // Random reuses the clockwise set and shuffles it; every wander type fills the queue
            // with exactly its own four or two directions.
            if (wander == WanderType.random)
            {
                ClockwiseQ();
                var shuffle = new List<Vector2>(wanderDirect);
                shuffle.Shuffle();
                wanderDirect = new Queue<Vector2>(shuffle);
            }

            if (wander == WanderType.clockwise)
            {
                ClockwiseQ();
            }

            if (wander == WanderType.counterClockwise)
            {
                CounterClockQ();

            }

            if (wander == WanderType.bEastWest)
            {
                EastWest();
            }
            if (wander == WanderType.bNorthSouth)
            {
                NorthSouth();
            }
        }

        void OnEnable()
        {

            state = new FiniteStateMachine<LocamotionWander>(this);
            state.ChangeState(new IsWandering());


            // register for enemy hits on walls and invisible triggers

            StaticWall.wallHit
              .Where(c => c.collider.tag == "Enemy")
              .Subscribe(c =>
              {
                  // c.gameObject is the object that struck the wall, so only this wanderer's own
                  // hits lead to OnCollision.
                  if (c.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                      OnCollision();
              })
              .AddTo(hits);

            StaticWall.invisHit
                .Where(c => c.tag == "Enemy")
                .Subscribe(c =>
                {
                    if (c.gameObject.GetInstanceID() == gameObject.GetInstanceID())
                        OnCollision();
                })
                .AddTo(hits);




            // A timer left from an earlier enable is cleared before a new one is made.
            if (tc != null)
            {
                tc.Clear();
            }

            tc = new TimeCounter();
            // Every half second: more than one unit moved refreshes the stuck baseline; otherwise,
            // once stuck for over a second, a new direction is picked.
            tc.AddActionRepeat(0.5f, () =>
            {
                // With lastTime 10 and no movement, the checks at 10.5 and 11.0 do nothing, and
                // the one at 11.5 turns. The turn does not refresh lastTime, so turns repeat every
                // half second until the body moves more than a unit from lastPos.
                if (Vector3.Distance(lastPos, t.position) > 1f)
                {
                    lastPos = t.position;
                    lastTime = Time.time;
                }
                else if (Time.time - lastTime > 1f)
                {
                    ChangeDir();
                }
            });

            ChangeDir();
        }

        void OnDisable()
        {
            // Clear disposes the subscriptions, so a disabled wanderer stops hearing wall hits.
            hits.Clear();
            state.ChangeState(new Stopped());
        }

        void ClockwiseQ()
        {
            wanderDirect.Clear();
            wanderDirect.Enqueue(VectorDirections.north);
            wanderDirect.Enqueue(VectorDirections.east);
            wanderDirect.Enqueue(VectorDirections.south);
            wanderDirect.Enqueue(VectorDirections.west);
        }

        void CounterClockQ()
        {
            wanderDirect.Clear();

            wanderDirect.Enqueue(VectorDirections.north);
            wanderDirect.Enqueue(VectorDirections.west);
            wanderDirect.Enqueue(VectorDirections.south);
            wanderDirect.Enqueue(VectorDirections.east);
        }

        void NorthSouth()
        {
            wanderDirect.Clear();

            wanderDirect.Enqueue(VectorDirections.north);
            wanderDirect.Enqueue(VectorDirections.south);
        }
        void EastWest()
        {
            wanderDirect.Clear();
            wanderDirect.Enqueue(VectorDirections.west);
            wanderDirect.Enqueue(VectorDirections.east);

        }

        void ChangeDir()
        {
            if (wanderDirect.Count == 0)
            {
                SetDirections();
            }

            Vector2 d = wanderDirect.Dequeue();

            // When the head repeats the current direction, another ChangeDir is scheduled with
            // zero delay; this call still sets that same direction now.
            if (d == moveDirect)
            {
                Invoke("ChangeDir", 0);
            }

            // Putting the direction back at the tail keeps the queue's size, so N, E, S, W becomes
            // E, S, W, N after north is chosen.
            wanderDirect.Enqueue(d);

            moveDirect = d;


            // Each turn also passes the lower-cased level node name and the hitSomething element
            // to CameraPath when both exist.
            if (CameraPath.instance != null && levelNode != null)
            {
                CameraPath.instance.PlayIfNode(levelNode.name.ToLower(), hitSomething);

            }

        }

        public override void Move(Vector3 v)
        {
            // not wandering
            Debug.LogError("Needs to be implemented!");
        }

        public override void Wander()
        {
            state.ChangeState(new IsWandering());
        }

        public override void Stop()
        {
            state.ChangeState(new Stopped());
        }

        public float delayOnHit = 1;
        public float seeDist = 1;

        /// <summary>
        /// Inside FixedUpdate, Time.deltaTime equals the fixed step. With motionForce 20 and a 0.02
        /// s step, each IsWandering push is 0.4 along moveDirect.
        /// </summary>
        void FixedUpdate()
        {
            state.Update();
        }


        /// <summary>
        /// Cancels velocity, kicks the body back against its old direction at ten times the
        /// wandering push, stops, picks the next direction, and resumes wandering after delayOnHit
        /// seconds.
        /// </summary>
        void OnCollision()
        {
            rb2d.velocity = Vector2.zero;
            rb2d.AddForce(moveDirect * Time.deltaTime * motionForce * -1f * 10f);
            state.ChangeState(new Stopped());

            ChangeDir();
            // ensure it is going in another dir


            Invoke("Wander", delayOnHit);

        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            // If another enemy encounter, take a moment and turn away

            if (collision.collider.tag == "Enemy")
            {
                // Direct contact with an enemy-tagged collider gets the same handling as a
                // reported wall hit.
                OnCollision();
                if (tc == null)
                {
                    tc = new TimeCounter();
                }
            }

        }

        void OnCollisionExit2D(Collision2D collision)
        {
        }


        public class Stopped : FSMState<LocamotionWander>
        {

            public override void Init()
            {
                if (owner.anims != null)
                {
                    owner.anims.StopCool();

                }
            }
        }


        public class IsWandering : FSMState<LocamotionWander>
        {

            public override void Init()
            {
                if (owner.anims != null)
                {
                    owner.anims.StartMove();
                }
            }


            public override void Update()
            {
                // moveDirect is read on every step, so a ChangeDir takes effect on the next
                // physics step without a state change.
                owner.rb2d.AddForce(owner.moveDirect * Time.deltaTime * owner.motionForce);

            }
        }


    }


}
