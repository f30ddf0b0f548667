/*
 * Runs a feeding page. On a PageStartEvent it collects food objects under children named Good and
 * Bad, shuffles them, and shows one item at each spawn point. Each PiecePlacedEvent deals a new
 * set and moves a happiness counter up for good food or down for bad. The game ends when happiness
 * reaches numToGen or falls to zero. PlayAgain restores half the target and deals again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class FoodControl : MonoBehaviour {

	public List<GameObject> goodFood;
	int goodIndx;
	public List<GameObject> badFood;
	int badIndx;

	public List<Transform> spawnTargets;

    public GameObject playAgainBtn;

    public SpawnInLine happyness;

    int animState;

	void Start () {
		// Listeners are added in Start and removed in OnDestroy, so they stay active while the
		// object is disabled.
		Events.instance.AddListener<PiecePlacedEvent> (PlaceSuccessEvent);
		Events.instance.AddListener<GameFinishedEvent> (GameEnd);
        Events.instance.AddListener<PageStartEvent>(Init);
	}

	void OnDestroy() {
		Events.instance.RemoveListener<PiecePlacedEvent> (PlaceSuccessEvent);
		Events.instance.RemoveListener<GameFinishedEvent> (GameEnd);
        Events.instance.RemoveListener<PageStartEvent>(Init);

    }

    void Init(PageStartEvent e) {

        badFood = BuildList("Bad");
        goodFood = BuildList("Good");

        spawnTargets = SpawnPoints();
        playAgainBtn.SetActive(false);

        goodIndx = 0;
        badIndx = 0;

        goodFood.Shuffle();
        badFood.Shuffle();

        HideFood();
        Show3();
    }

	void OnEnable() {

	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so only food that is active at
	/// call time is found. First throws if no child has the given name. Only objects carrying
	/// FoodQuality, at any depth under that child, are kept.
	/// </summary>
	List<GameObject> BuildList(string name) {
        var parent = gameObject.GetComponentsInChildren<Transform>();
        var food = from child in parent where child.gameObject.name == name select child.gameObject;

        var actualFoodParent = from child in food.First().gameObject.GetComponentsInChildren<Transform>() select child.gameObject;

        var actualFood = new List<GameObject>();

        foreach (var f in actualFoodParent) {

            if(f.GetComponent<FoodQuality>() != null) {
                actualFood.Add(f);
            }
        }

        return actualFood;
	}

    List<Transform> SpawnPoints() {
        var points = transform.parent.FindChild("SpawnPoints");

        // GetComponentsInChildren includes the SpawnPoints object itself, so it is filtered out by
        // name.
        var value = from point in points.GetComponentsInChildren<Transform>() where point.name != points.name select point;

        return new List<Transform>(value);
    }

	void PlaceSuccessEvent(PiecePlacedEvent e) {

		HideFood ();
        Show3();



        // The flag is read after HideFood, which has just set it again from the list the object
        // belongs to.
        if (e.objectPlaced.GetComponent<FoodQuality>().good) {
			GoodFood ();
		} else {
			BadFood();
		}

	}

	void GameEnd(GameFinishedEvent e) {

	}

	void HideFood() {

		// Each object's good flag is rewritten from its list, so FoodQuality always matches the
		// list the object was collected into.
		foreach (var good in goodFood) {
			if (good.gameObject != null) {

				good.gameObject.SetActive (false);
				good.GetComponent<FoodQuality>().good = true;
			}
		}

		foreach (var bad in badFood) {
			if (bad.gameObject != null) {

				bad.gameObject.SetActive (false);
				bad.GetComponent<FoodQuality>().good = false;

			}
		}
	}

    void Show3() {

        // Random.Range with ints excludes the maximum, so r is 0 or 1 and the good item lands on
        // the first or second spawn point. For example, with three points and r = 1 the result is
        // bad, good, bad.
        var r = Random.Range(0, 2);

        var i = 0;
        foreach (var spawn in spawnTargets) {

            GameObject food;
            if (i == r) {
                food = goodFood.CircularNext(ref goodIndx);
            } else {
                food = badFood.CircularNext(ref badIndx);
            }
            food.transform.position = spawn.position;
            food.SetActive(true);
            i++;
        }
    }

    


	void GoodFood () {

        var idle = RegisterElement.Get("IdleAnim");
        var belly = RegisterElement.Get("BellyRubAnim");
        // With numToGen 6, PlayAgain starts happiness at 3, so three good placements in a row
        // reach 6 and win.
        happyness.dispValue += 1;

        RegisterElement.Get("GoodGroup").Play();
        if (happyness.dispValue >= happyness.numToGen) {
            idle = RegisterElement.Get("SatisfiedAnim");
            RegisterElement.Get("Win").Play();
            GameOver();
        }

        AnimFood(belly, idle);


	}

    /// <summary>
    /// The belly animation plays first, and the idle element starts when OnIsPlaying reports false.
    /// The subscription disposes itself so idle plays once per call.
    /// </summary>
    void AnimFood(Element belly, Element idle) {
        belly.Play();

        CompositeDisposable disposables = new CompositeDisposable();

        belly.OnIsPlaying.Where(val => !val).Subscribe(e => {
            idle.Play();
            print("Idle");
            disposables.Dispose();
        }).AddTo(disposables);


    }

	void BadFood () {
        var idle = RegisterElement.Get("IdleAnim");

        var belly = RegisterElement.Get("BadAnim");
        happyness.dispValue -= 1;


        RegisterElement.Get("BadGroup").Play();
        // Happiness at zero or below loses, and BloatAnim replaces the idle animation.
        if (happyness.dispValue <= 0) {
            idle = RegisterElement.Get("BloatAnim");
            RegisterElement.Get("Louse").Play();
            GameOver();
        }

        AnimFood(belly, idle);
	}

    /// <summary>
    /// Food stays hidden and nothing new is dealt until PlayAgain.
    /// </summary>
    void GameOver() {
        HideFood();

        playAgainBtn.SetActive(true);
    }

    public void PlayAgain(tk2dUIItem clickedUIItem) {
        playAgainBtn.SetActive(false);

        goodIndx = 0;
        badIndx = 0;

        // Integer division rounds down, so a numToGen of 5 restarts happiness at 2.
        happyness.dispValue = happyness.numToGen / 2;

        var idle = RegisterElement.Get("IdleAnim");

        idle.Play();

        goodFood.Shuffle();
        badFood.Shuffle();

        HideFood();
        Show3();
    }
}
