/*
 * Runs the card matching game. Awake links every MatchPair's cards to this manager and can shuffle
 * card positions. ClickedPiece then drives a two-state machine, Waiting for a first card and
 * HavePiece once one is chosen, and plays a sound for each click. A match scores through Success;
 * a mismatch is shown for animDelay seconds, with clicks blocked, before DelayedMisMatch resolves
 * it. Reaching totalPointsNeeded starts a timer that Update runs out to end the game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class MatchingGameManager : MonoBehaviour {
  	
	public float animDelay;
	public float sucessDelay;

	/// <summary>
	/// Static copy of sucessDelay read by MatchItem.OnSuccess; with several managers, the last one
	/// to wake sets it for all cards.
	/// </summary>
	public static float _sucessDelay;
	/// <summary>
	/// True from a mismatch until DelayedMisMatch runs; MatchItem.OnMouseUp drops clicks in the
	/// meantime.
	/// </summary>
	public bool animatingSuccess = false;
	public bool useItemTypes;

	int points = 0;
	public int totalPointsNeeded;
	public float waitingTimeAfterLastPoint;
	float waitingTimer;
	bool waitingTimerRunning;

	public bool deselectOnMistMatch = false;


    public Sequence majorVictorySequence;
	public Element selectSnd;
	public Element mismatchSnd;
	public Element matchSnd;
	public Element winParticles;

	public Sequence matchSeq;
	public Sequence missMatchSeq;
	MatchItem currentMatchItem;
	MatchItem lastNewPiece;

	public List<MatchPair> matchPairs = new List<MatchPair>();
	
	public bool randomizeCards = true;
	public List<Transform> cardTransforms = new List<Transform>();
	public void Awake()
	{
		foreach (MatchPair item in matchPairs)
		{
			item.itemA.Pair = item;
			item.itemA.Type = MatchItemType.TypeA;
			item.itemA.MatchingGameManager = this;
			item.itemB.Pair = item;
			item.itemB.Type = MatchItemType.TypeB;
			item.itemB.MatchingGameManager = this;
		}

		if(randomizeCards)
		{
			RandomizeCards();
		}

		_sucessDelay = sucessDelay;
	}	
	void RandomizeCards()
	{
       List<Vector3> randomizedNumbers = new List<Vector3>();

        foreach (Transform transform in cardTransforms)
        {
            randomizedNumbers.Add(transform.position);
        }

		// Only positions move: each transform gets one of the original positions, so the set of
		// card places stays the same.
		randomizedNumbers.Shuffle();
		int i = 0;
		foreach (Vector3 randomProp in randomizedNumbers)
		{
			cardTransforms[i].position = randomProp;
			i++;
		}
		print("Done");
	}
	
	public void ClickedPiece(MatchItem newPiece)
	{
		// Defaults to the select sound, so clicking the card that is already chosen still plays
		// it.
		Element elementToPlay = selectSnd;
		if(gameState == GameState.Waiting)
		{
			currentMatchItem = newPiece;
			currentMatchItem.OnSelected();			
			gameState = GameState.HavePiece; 
			Debug.Log(newPiece.gameObject.name);
            elementToPlay = selectSnd;
		}else if(gameState == GameState.HavePiece){

			if(newPiece != currentMatchItem)
			{
				if(useItemTypes)
				{
					// With item types, picking a second card of the same type just moves the
					// selection to that card.
					if(currentMatchItem.Type == newPiece.Type)
					{
						currentMatchItem.OnUnSelected();			
						currentMatchItem = newPiece;
						currentMatchItem.OnSelected();			
						Debug.Log(newPiece.gameObject.name);
					}else{
						if(currentMatchItem.Pair.CheckIfInPair(currentMatchItem, newPiece))
						{
							Success();
                            elementToPlay = matchSnd;
                            if (matchSeq != null)
                            {
                                matchSeq.Play();
                            }
						}else{
							lastNewPiece = newPiece;
							newPiece.OnSelected();
							// The new card shows as selected until DelayedMisMatch runs animDelay
							// seconds later.
							Invoke("DelayedMisMatch", animDelay);
							animatingSuccess = true;
                            elementToPlay = mismatchSnd;
                            if (missMatchSeq != null)
                            {
                                missMatchSeq.Play();
                            }
						}
					}
				}else
				{
					if(currentMatchItem.Pair.CheckIfInPair(currentMatchItem, newPiece))
					{
						Success();
                        elementToPlay = matchSnd;
                        if (matchSeq != null)
                        {
                            matchSeq.Play();
                        }
					}else{
						lastNewPiece = newPiece;
						newPiece.OnSelected();
						Invoke("DelayedMisMatch", animDelay);
						animatingSuccess = true;
                        elementToPlay = mismatchSnd;
                        if (missMatchSeq != null)
                        {
                            missMatchSeq.Play();
                        }
					}
				} 
			}
		}
        if (elementToPlay == null)
            return;
        elementToPlay.Play();
	}

	void DelayedMisMatch()
	{
		currentMatchItem.OnMisMatch(deselectOnMistMatch);
		lastNewPiece.OnMisMatch(deselectOnMistMatch);
		// Without deselecting, the first card stays current and the state stays HavePiece, so the
		// next click is compared with that card.
		if(deselectOnMistMatch)
		{
			currentMatchItem = null;
			gameState = GameState.Waiting;			
		}
		animatingSuccess = false;
	}

	void Update()
	{
		if(waitingTimerRunning)
		{
			waitingTimer -= Time.deltaTime;
			if(waitingTimer <= 0)
			{
				waitingTimerRunning = false;
                if (majorVictorySequence != null)
                {
                    majorVictorySequence.Play();
                }

				AnalyticsEvents.GameWin("005a");
				gameObject.EnsureComponentB<Rigidbody2D>().gravityScale = 2;
			}

		}
	}

	void Success()
	{
		currentMatchItem.Pair.itemA.OnSuccess();
		currentMatchItem.Pair.itemB.OnSuccess();
		currentMatchItem = null;
		points++;
		EvaluatePoints();
		gameState = GameState.Waiting;		
	}


	void EvaluatePoints()
	{
		// The test is greater-or-equal, and each later point restarts the timer; with 6 needed and
		// waitingTimeAfterLastPoint 1.5, victory comes 1.5 seconds after the sixth match.
		if(points >= totalPointsNeeded)
		{
			waitingTimerRunning = true;
			waitingTimer = waitingTimeAfterLastPoint;
		}
	}
	enum GameState
	{
		HavePiece,
		Waiting
	}

	GameState gameState = GameState.Waiting;
}
