/*
 * Counts PiecePlacedEvents of its own gameType. On reaching piecesNeededToFinish it raises a typed
 * GameFinishedEvent and a win analytic; every other counted placement raises an
 * InertPiecePlacedEvent instead.
 */
using UnityEngine;

public class GameFinish : MonoBehaviour {

	int piecesHad = 0;
	void OnEnable()
	{
		Events.instance.AddListener<PiecePlacedEvent>(OnPiecePlaced);
	}
	void OnDisable()
	{
		Events.instance.RemoveListener<PiecePlacedEvent>(OnPiecePlaced);
	}
	void OnPiecePlaced(PiecePlacedEvent e)
	{
	  if(e.gameType == gameType)
	  {
		piecesHad++;
		Debug.Log("score = " + piecesHad);
		// This is an equality test, so with 12 needed the 12th placement finishes the game and a
		// 13th would be inert.
		if(piecesHad == piecesNeededToFinish)
		{
		  Debug.Log("raising victory event");
		  GameFinishedEvent gfe = new GameFinishedEvent();
		  gfe.gameType = gameType;
		  Events.instance.Raise(gfe);
		  AnalyticsEvents.GameWin(pageName);
		}else{
		  InertPiecePlacedEvent ipge = new InertPiecePlacedEvent();
		  ipge.gameType = gameType;
		  Events.instance.Raise(ipge);
		}

	  }
	}

	public GameType gameType;
	public int piecesNeededToFinish = 12;
	public string pageName = "GenericGame";
}
