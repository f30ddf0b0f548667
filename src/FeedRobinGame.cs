/*
 * Runs a catching game in which items spawn at a random x between two bounds, fall at a rising
 * speed, and are eaten or dropped when they hit the robin's colliders. Each item's category comes
 * from the prefab list it was in. Eating pushes the veggie or chocolate counts into subjects, and
 * observers on those subjects end the game at the chocolate limit or win it at the veggie target.
 * GameStart resets state and starts the spawn and difficulty coroutines. GameOver stops both
 * coroutines, zeroes the counters and destroys every live item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CatlikeCoding.TextBox;
using System.Linq;
using UniRx;
using System;
using GameBasics;

public class FeedRobinGame : MonoBehaviour {
    #region vars
    const int totalHitPoints = 3;

    public GameObject robin;
    public Collider2D robinMouth;
    public Collider2D robinHead;
    public Collider2D screenBottom;

    float elapsedTime;
    int currentHitPoints;

    public float spawnInterval = 1.0f;

    float gameStartTime;

    int score;

    public List<FeedRobinGameItem> veggieItemPrefabs;
    public List<FeedRobinGameItem> goodItemPrefabs;
    public List<FeedRobinGameItem> badItemPrefabs;

    int allItmIdx;

    public List<FeedRobinGameItem> allItems;

    public Sequence gameOverSequence;
    public Sequence eatingSequence;
    public Sequence openMouthSequence;
    public Sequence disappointedSequence;
    public Sequence eatHappySequence;

    public Element idleElement;

    public GameObject AERobin2, AErRbin1;

    bool gameIsOver;

    public TextBox missedFoodNumText;
    public TextBox scoreText;

    public Transform dropBoundsLeft;
    public Transform dropBoundsRight;

    public SpawnInLine veggie;
    int _vegScore;
    public SpawnInLine choco;
    int _choScore;
    public SpawnInLine lifes;
    int _lifeScore;

    /// <summary>
    /// Fall speed starts at 20.8 and is multiplied by 1.53 every 15 seconds, so it is about 31.8
    /// after one step and 48.7 after two.
    /// </summary>
    float currentFallSpeed = 20.8f;
    float fallSpeedMutiplyer = 1.53f;

    /// <summary>
    /// Setting the property notifies obsVeg and updates the display. Writing _vegScore directly
    /// skips both, which is how GameOver and ResetGame zero it silently.
    /// </summary>
    int vegScore {
        get { return _vegScore; }
        set {
            _vegScore = value;
            obsVeg.OnNext(value);
            veggie.dispValue = value;
        }
    }

    int choScore {
        get {
            return _choScore;
        }
        set {
            print(string.Empty + value + "-" + choco.numToGen);
            _choScore = value;
            obsCho.OnNext(value);
            choco.dispValue = value;
        }
    }

    int lifeScore {
        get {
            return _lifeScore;
        }
        set {
            _lifeScore = value;
            obsLife.OnNext(value);

        }
    }

    public MoveWithClick moveRobin;

    CompositeDisposable gameEnd = new CompositeDisposable();
    CompositeDisposable disp = new CompositeDisposable();
    #endregion
    Subject<int> obsVeg = new Subject<int>();
    Subject<int> obsCho = new Subject<int>();
    Subject<int> obsLife = new Subject<int>();

    public GameObject replayBtn;
    #region init start/end
    void Start() {

        GameStart();

        // This runs after GameStart, so the backing fields pick up the display values left by
        // ResetValue.
        _vegScore = veggie.dispValue;
        _choScore = choco.dispValue;

        // Flags are set on the prefabs, so spawned copies inherit them: veggie prefabs count as
        // good food, the goodItemPrefabs list as bad food, and the badItemPrefabs list as bombs.
        veggieItemPrefabs.ForEach(frm => {
            frm.isGoodFood = true;
        });
        goodItemPrefabs.ForEach(frm => {
            frm.isBadFood = true;
        });
        badItemPrefabs.ForEach(frm => {
            frm.isBomb = true;
        });

        // Union removes duplicate references, so a prefab listed twice appears once in allItems.
        var combined = ((from v in veggieItemPrefabs select v)
            .Union(from g in goodItemPrefabs select g))
            .Union(from b in badItemPrefabs select b);

        allItems.AddRange(combined);

        allItems.Shuffle();

        // The chocolate loss fires when the count equals choco.numToGen exactly, because the
        // setter pushes every new value.
        obsCho.Where(x => x == choco.numToGen).Subscribe(_ => {
            Override(disappointedSequence);
            print("choco");
            GameOver();
        });

        obsLife.Where(x => x == 0).Subscribe(_ => {
            GameOver();
            Override(disappointedSequence);
            print("life");
        });

        // Reaching exactly veggie.numToGen wins.
        obsVeg.Where(x => x == veggie.numToGen).Subscribe(_ => {
            GameWin();
        });


        replayBtn.SetActive(false);
    }

    void GameWin() {
        // Interval fires every 4 seconds, not once, so the win animation replays on each tick
        // until gameEnd is disposed by ResetGame or OnDestroy.
        var w = Observable.Interval(TimeSpan.FromSeconds(4));

        w.Subscribe(_ => {
            FullAnimStop();
            var robinHero = RegisterElement.Get("RobinHero");
            RegisterElement.Get("Win").Play();
            AERobin2.SetActive(true);
            robinHero.Play();
        }).AddTo(gameEnd);

        // GameOver runs immediately, so spawning stops well before the first win tick.
        GameOver();
        print("IQIN");
    }

    void OnDestroy() {
        gameEnd.Dispose();
    }

    IEnumerator DoSpawnItem() {
        while (true) {
            yield return new WaitForSeconds(spawnInterval);
            SpawnNext();
        }
    }

    /// <summary>
    /// With spawnInterval starting at 2, it becomes 1.91 seconds after the first 15-second step,
    /// while fall speed rises by the multiplier.
    /// </summary>
    IEnumerator IncreaseDifficulty() {
        while (true) {
            yield return new WaitForSeconds(15.0f);
            currentFallSpeed *= fallSpeedMutiplyer;
            spawnInterval *= 0.955f;
        }
    }



    void FullAnimStop() {

        gameOverSequence.Stop();
        eatingSequence.Stop();
        openMouthSequence.Stop();
        disappointedSequence.Stop();
        eatHappySequence.Stop();
    }

    /// <summary>
    /// All five sequences are stopped first so that only seq ends up playing.
    /// </summary>
    void Override(Sequence seq) {
        FullAnimStop();
        seq.Play();
    }

    void EatGood() {
        eatHappySequence.Play();
        vegScore += 1;
    }

    void EatBad() {
        eatingSequence.Play();
        choScore += 1;
        // Disposing the previous timer means a second bad item restarts the full 1.5-second stun
        // instead of being cut short by the earlier timer.
        disp.Dispose();
        disp = new CompositeDisposable();

        moveRobin.stunned = true;
        Observable.Interval(TimeSpan.FromSeconds(1.5)).Subscribe(_ => {
            moveRobin.stunned = false;
        }).AddTo(disp);
    }

    void EatBomb() {
        gameOverSequence.Play();
        GameOver();
    }
    #endregion

    void SpawnNext() {
        // The Lerp gives y and z as the midpoint of the bounds, and only x is then randomised
        // between them.
        Vector3 pos = Vector3.Lerp(dropBoundsLeft.position, dropBoundsRight.position, 0.5f);
        pos.x = UnityEngine.Random.Range(dropBoundsLeft.position.x, dropBoundsRight.position.x);
        FeedRobinGameItem itemToSpawn = allItems.CircularNext(ref allItmIdx);
        FeedRobinGameItem newItem = Instantiate(itemToSpawn, pos, Quaternion.identity) as FeedRobinGameItem;
        newItem.transform.parent = transform;
        // Speed is read at spawn time, so items already falling keep their speed when difficulty
        // rises.
        newItem.GetComponent<Rigidbody2D>().velocity = Vector2.up * -currentFallSpeed;

        newItem.game = this;
    }

    /// <summary>
    /// Items are checked as good first, then bad, and anything else is treated as a bomb.
    /// </summary>
    public void Eat(FeedRobinGameItem item) {
        if (item.isGoodFood) {
            EatGood();
        } else if (item.isBadFood) {
            EatBad();
        } else {
            EatBomb();
        }
        Destroy(item.gameObject);
    }

    public void Drop(FeedRobinGameItem item) {
        if (item.isGoodFood) {
        }
        Destroy(item.gameObject);
    }

    void GameOver() {
        gameIsOver = true;



        choco.ResetValue();
        _choScore = 0;
        _vegScore = 0;
        veggie.ResetValue();


        // The coroutines are stopped by name, which matches how GameStart started them with string
        // names.
        StopCoroutine("DoSpawnItem");
        StopCoroutine("IncreaseDifficulty");

        // This searches the whole scene, not only children of this object.
        UnityEngine.Object[] o = GameObject.FindObjectsOfType(typeof(FeedRobinGameItem));

        foreach (UnityEngine.Object oo in o) {
            FeedRobinGameItem item = (FeedRobinGameItem)oo;
            Destroy(item.gameObject);
        }

        replayBtn.SetActive(true);



    }

    void GameStart() {
        ResetGame();

        StartCoroutine("DoSpawnItem");
        StartCoroutine("IncreaseDifficulty");

        gameStartTime = Time.time;
        gameIsOver = false;
    }
    #region helpers
    /// <summary>
    /// spawnInterval is reset to 2 here, overriding any inspector value.
    /// </summary>
    void ResetGame() {
        choco.ResetValue();
        _choScore = 0;

        _vegScore = 0;
        veggie.ResetValue();

        currentFallSpeed = 20.8f;
        spawnInterval = 2f;


        RegisterElement.Get("RobinHero").Stop();
        replayBtn.SetActive(false);
        AErRbin1.SetActive(true);
        AERobin2.SetActive(false);
        idleElement.Play();

        // A fresh container is needed because a disposed CompositeDisposable immediately disposes
        // anything added to it later.
        gameEnd.Dispose();
        gameEnd = new CompositeDisposable();
    }
    #endregion
}
