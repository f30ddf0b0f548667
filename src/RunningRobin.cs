/*
 * Drives a jumping runner. A click on the floor adds upward velocity, and fixed-step physics pulls
 * the runner back to the recorded floor height. Meanwhile the jump animation is parked at a hold
 * frame while airborne and resumed on landing. Init runs on each page start and on play again, and
 * rebuilds the round's subscriptions in one disposable group that is cleared once the game-over
 * flag turns true. Hits play fall chains that freeze input and the spawner until standing up ends.
 * Each OnTrig counts a pass, and reaching the display's target plays the win a second later.
 */
using UnityEngine;
using UniRx;
using System;
using uFrame.MVVM.Bindings;

public class RunningRobin : MonoBehaviour {

    public AfterEffectElement jumpAnimation;

    public AfterEffectElement runAnimation;

    public int jumpHoldFrame;

    public int jumpEndFrame;

    public Collider2D collisionCollider;

    float yFloor;

    float verticalVelocity = 0f;

    bool isJumping;
    public float gravityConstant;

    public float jumpStrength;

    private Subject<int> obsPass = new Subject<int>();

    public SpawnInLine passedDisp;
    public GameObject tryAgainBtn;
    private int _passScore;
    private ObserveValue<float> obsVertical;
    public SpawnBG spawner;

    private CompositeDisposable gameoverClean = new CompositeDisposable();
    private bool gameover;
    private bool frozenAnim;
    private ObserveValue<bool> obsGameOver;
    private Subject<float> bikerVelocity = new Subject<float>();
    private Element fxBg;

    /// <summary>
    /// Every write, the reset to zero included, goes both to obsPass for the win check and to the
    /// on-screen display.
    /// </summary>
    private int passed {
        get {
            return _passScore;
        }
        set {
            _passScore = value;
            obsPass.OnNext(value);
            passedDisp.dispValue = value;
        }
    }

    private void Init() {
        // The old round's subscriptions are dropped first, and a fresh group is made because a
        // disposed CompositeDisposable disposes anything added to it later.
        gameoverClean.Dispose();
        gameoverClean = new CompositeDisposable();
        gameover = false;
        frozenAnim = false;
        verticalVelocity = 0f;
        // The floor is the height the runner has when Init runs, so it must be standing at page
        // start.
        yFloor = transform.position.y;
        isJumping = false;
        jumpAnimation.onStopEvent = TransitionToRunning;
        passed = 0;
        tryAgainBtn.SetActive(false);

        // Clicks are ignored after game over and while a fall chain has frozen the runner.
        Observable.EveryUpdate().Where(x => Input.GetMouseButtonDown(0)).Where(x => !gameover).Where(_ => !frozenAnim).Subscribe(x => {
            Jump();
        }).AddTo(gameoverClean);

        var fall = RegisterElement.Get("Fall");
        obsVertical = new ObserveValue<float>(() => {
            return transform.position.y;
        });
        // This fires only when the height changes, so it runs once per landing on the floor, not
        // every frame spent standing, and is skipped while a fall plays.
        obsVertical.OnChange.Where(x => Mathf.Approximately(transform.position.y, yFloor)).Where(x => !fall.isPlaying).Where(_ => !frozenAnim).Subscribe(x => {
            runAnimation.Play();
            RegisterElement.Get("RunningFx").Play();
        }).AddTo(gameoverClean);
        obsGameOver = new ObserveValue<bool>(() => {
            return gameover;
        });
        obsGameOver.EveryFrame();
        // When the flag turns true, the round's group is disposed, which ends click handling,
        // landing handling and both watchers added below.
        obsGameOver.OnChange.Where(x => {
            var y = true;
            return x == y;
        }).Subscribe(_ => {
            gameoverClean.Dispose();

            print("GameOver");
        });
        obsVertical.EveryFrame();

        gameoverClean.Add(obsGameOver);

        gameoverClean.Add(obsVertical);

        // The win plays one second after the pass count equals the display's numToGen; this
        // subscription is not in the round group.
        obsPass.Where(x => x == passedDisp.numToGen).Delay(TimeSpan.FromSeconds(1)).Subscribe(_ => {
            PlayWeightLoss();
        });
        RegisterElement.Get("BG").Play();
        spawner.StartSpawner();
        RegisterElement.Get("RunningFx").Play();
    }

    private void Init(PageStartEvent e) {
        Init();
    }

    public void PlayAgain(tk2dUIItem clickedUIItem) {
        Init();
    }

    // Use this for initialization
    private void Start() {
        Events.instance.AddListener<PageStartEvent>(Init);
    }

    private void OnDisable() {
        // Raising the flag here also blocks clicks through the gameover filter.
        gameover = true;
    }

    private void OnDestroy() {
        gameoverClean.Dispose();
        Events.instance.RemoveListener<PageStartEvent>(Init);
    }

    private void FixedUpdate() {
        ApplyPhysics();
    }

    private void Update() {
        // Stopping on the frame before jumpHoldFrame parks the jump pose in the air; ApplyPhysics
        // replays it on landing only if the frame then reads jumpHoldFrame.
        if(isJumping && jumpAnimation.isPlaying && jumpAnimation.afterAffectAnim.currentFrame == jumpHoldFrame - 1) {
            jumpAnimation.Stop();
        }
    }

    /// <summary>
    /// Runs when the jump animation stops; only a stop at jumpEndFrame returns to running, not the
    /// mid-air hold stop.
    /// </summary>
    void TransitionToRunning() {
        if(jumpAnimation.afterAffectAnim.currentFrame == jumpEndFrame) {
            runAnimation.Play();
        }
    }

    void Jump() {
        // The floor test uses Mathf.Approximately since the landing snap lands on the floor
        // through a Translate that may leave float error.
        if(isJumping || 
            !Mathf.Approximately(transform.position.y, yFloor) || 
            frozenAnim
           ) {
            return;
        }
        isJumping = true;
        // Adding instead of setting still gives exactly jumpStrength, because each fixed step on
        // the floor clears velocity to zero.
        verticalVelocity += jumpStrength;

        jumpAnimation.Play();
        RegisterElement.Get("RunningFx").Stop();
        RegisterElement.Get("JumpFx").Play();
    }

    void ApplyPhysics() {
        // Velocity is updated by gravity first, and the new velocity then moves the runner. With
        // jumpStrength 10, gravityConstant −20 and fixedDeltaTime 0.02, velocity becomes 9.6 and
        // the runner rises 0.192 in the first step.
        float indVelocity = verticalVelocity + gravityConstant * Time.fixedDeltaTime;
        if(indVelocity < 0 && verticalVelocity >= 0) {
        }
        verticalVelocity = indVelocity;

		float newY = transform.position.y + verticalVelocity * Time.fixedDeltaTime;

		// Any step reaching or passing the floor is clamped onto it, which clears velocity and the
		// jump flag; this also runs every step while standing.
		if (newY <= yFloor) {
			transform.Translate(new Vector3(0, yFloor - transform.position.y));
			verticalVelocity = 0;
			if(isJumping)  {
                if(jumpAnimation.afterAffectAnim.currentFrame == jumpHoldFrame) {
                    jumpAnimation.Play();
                }
			}
			isJumping = false;
		} else {
            transform.Translate(new Vector3(0, newY - transform.position.y));
        }
    }

    private void OnHit(string what) {
        // Candy chains fall, eat and stand-up, while anything else chains fall and stand-up; both
        // share the sound changes below.
        if(what == "candy") {
            PlayEat();
        } else {
            PlayFallRun();    
        }
        
        RegisterElement.Get("FallFx").Play();
        RegisterElement.Get("RunningFx").Stop();
    }

    private void OnTrig(string what) {
        // Each call adds one pass, feeding the win check through the property setter.
        passed += 1;
        print(passed);
    }

    private void PlayEat() {
        var falling = RegisterElement.Get("Fall");
        var eating = RegisterElement.Get("Eat");
        var getUp = RegisterElement.Get("StandToRun");

        // The chains sit in a local group that ChainStand disposes once standing up ends, so they
        // link elements for this one fall only.
        var cd = new CompositeDisposable();
        falling.ChainTo(eating).AddTo(cd);
        eating.ChainTo(getUp).AddTo(cd);
        ChainStand(cd);

        falling.Play();
    }

    /// <summary>
    /// Freezes input, background and spawner until the stand-up element stops, then restores
    /// running, background, spawner and sound and disposes the passed chain group.
    /// </summary>
    private void ChainStand(CompositeDisposable dispose) {
        var getUp = RegisterElement.Get("StandToRun");
        var BG = RegisterElement.Get("BG");
        getUp.OnStoppedPlaying.Subscribe(_ => {
            dispose.Dispose();
            spawner.StartSpawner();
            runAnimation.Play();
            BG.Play();
            frozenAnim = false;
            RegisterElement.Get("RunningFx").Play();
        });

        BG.Stop();
        frozenAnim = true;
        spawner.StopSpawner();
    }

    private void PlayFallRun() {
        var falling = RegisterElement.Get("Fall");
        var getUp = RegisterElement.Get("StandToRun");

        var cd = new CompositeDisposable();
        falling.ChainTo(getUp).AddTo(cd);

        ChainStand(cd);

        falling.Play();
    }

    /// <summary>
    /// Winning stops running, background and spawner and shows try-again; setting gameover lets the
    /// watcher dispose the round's subscriptions.
    /// </summary>
    void PlayWeightLoss() {
        var weightloss = RegisterElement.Get("Powerup");
        var BG = RegisterElement.Get("BG");
        tryAgainBtn.SetActive(true);
        runAnimation.Stop();
        BG.Stop();
        spawner.StopSpawner();
        weightloss.Play();
        gameover = true;
        RegisterElement.Get("WinFx").Play();
        RegisterElement.Get("RunningFx").Stop();
    }
}
