/*
 * Runs the color-matching game. Start gives every spot listed under a ColorSet that set's picker
 * as its correct color, and counts the listed spots as the winning score. Spots raise MatchEvent
 * or MismatchEvent, which this manager handles while it is enabled, playing the match, mismatch
 * and victory sequences.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ColorMatchGame
{
	[Serializable]
	public class ColorSet
	{
		public ColorPicker color;
		public List<ColorSpot> spotsUsing = new List<ColorSpot>();
	}
	public class ColorMatchGameManager: MonoBehaviour 
	{
		public static ColorMatchGameManager instance;
		[NonSerialized]
		public ColorPicker currentlySelected;
		public List<ColorSet> colors = new List<ColorSet>();

		private int scoreToWin;
		private int currentScore;

		private float coolDownTime = 1;
		private float coolDownTimer;

		public Sequence matchSequence;
		public Sequence mismatchSequence;
		public Sequence victorySequence;
		public bool playMatchSequenceOnVictory;
		void Awake()
		{
			instance = this;
		}

		void Start () 
		{
			foreach(var col in colors)
			{
				foreach(var spots in col.spotsUsing)
				{
					spots.SetCorrectColor(col.color);
					// Example: two sets with three and two spots give a scoreToWin of 5.
					scoreToWin++;
				}
			}
		}

		void Update () 
		{
			coolDownTimer -= Time.deltaTime;
		}

		void OnMismatch(MismatchEvent e)
		{
			// The timer keeps running below zero, so the first mismatch plays at once and further
			// ones within a second stay silent.
			if (mismatchSequence != null && coolDownTimer < 0)
			{
				mismatchSequence.Play();
				coolDownTimer = coolDownTime;
			}
		}

		void OnMatch(MatchEvent e)
		{
			currentScore++;
			if (currentScore >= scoreToWin)
			{
				OnVictory();
				// On the winning match, the match sequence plays only when
				// playMatchSequenceOnVictory is set.
				if (playMatchSequenceOnVictory && matchSequence != null)
				{
					matchSequence.Play();
				}
			}
			else
			{
				if (matchSequence != null)
				{
					matchSequence.Play();
				}
			}
		}

		void OnVictory()
		{
			Debug.Log("Victory!");

			if (victorySequence != null)
			{
				victorySequence.Play();
			}
		}


		void OnEnable()
		{
			Events.instance.AddListener<MatchEvent>(OnMatch);
			Events.instance.AddListener<MismatchEvent>(OnMismatch);
		}

		void OnDisable()
		{
			Events.instance.RemoveListener<MatchEvent>(OnMatch);
			Events.instance.RemoveListener<MismatchEvent>(OnMismatch);
		}
	}
	public class MatchEvent : GameEvent
	{
	}

	public class MismatchEvent : GameEvent
	{
	}
}
