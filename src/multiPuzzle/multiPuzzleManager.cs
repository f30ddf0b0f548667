/*
 * Shows puzzles one after another: Start indexes every listed puzzle by its GameObject instance
 * ID, subscribes to each one's victoryEvent and activates the first. On a victory the ID is stored
 * in remo and the frame is hidden; the puzzle is deactivated after delayHide and removed after
 * delayBetween. Removal then either opens the next puzzle or plays finalVictory when none remain.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using PuzzleGame;
using UniRx;
using UnityEngine;

namespace multiPuzzle
{
    public class MultiPuzzleManager : MonoBehaviour
    {

        #region Properties
        public float delayBetween=3;    //time between quiting a puzzle and loading th enext one
        public List<PuzzleGameManager> puzzleList = new List<PuzzleGameManager>();
        Dictionary<int, PuzzleGameManager> sortedList = new Dictionary<int, PuzzleGameManager>();
        Dictionary<int, PuzzleGameManager>.Enumerator nextEnu;
        public Sequence showNewPuzzle;
        public GameObject frame;
        public float delayHide;
        /// <summary>
        /// Only one ID is held, so a second victory before the delayed calls run replaces it.
        /// </summary>
        int remo;   //the id of the puzzle to remove,sevaed for delayed removal
        public Sequence finalVictory;   //animatino for when all puzzles are passed
        #endregion
        #region Methods
        void Start()
        {
            foreach (var player in puzzleList)
            {
                // Keys must be distinct, so listing the same puzzle twice makes Add throw.
                sortedList.Add(player.gameObject.GetInstanceID(), player);
                player.GetComponent<PuzzleGameManager>().victoryEvent.Subscribe(id =>
                {
                    remo = id;
                    Invoke("Hide", delayHide);
                    if (frame != null)
                        frame.SetActive(false);
                    Invoke("Remove", delayBetween);
                });

            }
            nextEnu = sortedList.GetEnumerator();
            DoNext();
        }

        void Remove()
        {
            Remove(remo);
        }
        void Hide()
        {
            sortedList[remo].gameObject.SetActive(false);
            
        }

        void Remove(int id)
        {
            sortedList.Remove(id);
            // A fresh enumerator is needed because removing from the dictionary invalidates the
            // old one, and DoNext then opens the first remaining entry.
            nextEnu = sortedList.GetEnumerator();
            if (sortedList.Count == 0)
            {
                print("Final Victory");
                if(finalVictory!=null)
                finalVictory.Play();
            }
            else
                DoNext();
        }

        void DoNext()
        {
            nextEnu.MoveNext();
            var puzzle = nextEnu.Current.Value;
            print(puzzle);
            puzzle.gameObject.SetActive(true);
            if (frame != null)
                frame.SetActive(true);
            showNewPuzzle.Play();
			
        }

        void OnPuzzleVictory(int id)
        {
            remo = id;
            Invoke("Hide", delayHide);
            if (frame != null)
                frame.SetActive(false);
            Invoke("Remove", delayBetween);
        }
        #endregion
    }
}
