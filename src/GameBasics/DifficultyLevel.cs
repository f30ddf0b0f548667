/*
 * Raises the game's difficulty as the score climbs. Each DifficultyLevel holds a score threshold,
 * spawn-interval bounds that are pushed into a SpawnIntervalTimer, and an optional reward
 * Sequence. DifficultyLeveler checks the next level's threshold every frame and moves up at most
 * one level per frame, raising "LevelAchieved". After timeToDelayReward seconds it plays the
 * reward and raises "LevelReward". A "StartLevelOver" event asks the ScoreKeeper to drop the score
 * back to the current level's threshold.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameBasics
{
    [System.Serializable]
    public class DifficultyLevel
    {
        public int scoreToReach;
        public float newSpawnTimerMinTime;
        public float newSpawnTimerMaxTime;

        public Sequence sequenceToPlay;

        public DifficultyLevel(int scoreToReach, float newSpawnTimerMinTime, float newSpawnTimerMaxTime, Sequence sequenceToPlay)
        {
            this.scoreToReach = scoreToReach;
            this.newSpawnTimerMinTime = newSpawnTimerMinTime;
            this.newSpawnTimerMaxTime = newSpawnTimerMaxTime;
            this.sequenceToPlay = sequenceToPlay;
        }

        public DifficultyLevel() { }
    }

    public class DifficultyLeveler : MonoBehaviour
    {
        #region Inspector Variables
        /// <summary>
        /// Index into difficultyLevels; Start applies this entry, so the list needs an entry at
        /// this index.
        /// </summary>
        public int currentLevel = 0;

        public bool replayAllPreviousSequences;

        public List<DifficultyLevel> difficultyLevels = new List<DifficultyLevel>();

        public SpawnIntervalTimer spawnTimer;

        public ScoreKeeper scoreKeeper;

        Sequence currentSequenceToPlay;

        public float timeToDelayReward;

        bool waitingToPlayReward = false;

        float rewardTimer = 0;

        public float dropTime = 2, minDropSpeed = 15;
        #endregion

        void OnEnable()
        {
            StringEvents.instance.AddListener("StartLevelOver", StartLevelOver);
        }

        void OnDisable()
        {
            StringEvents.instance.RemoveListener("StartLevelOver", StartLevelOver);
        }


        // Use this for initialization
        void Start()
        {
            EnterDifficultyLevel(difficultyLevels[currentLevel]);
        }

        // Update is called once per frame
        void Update()
        {
            // Only the next entry's threshold is tested, so levels advance in list order. For
            // example, with thresholds 0, 100 and 250, a score of 120 moves level 0 to level 1,
            // and level 2 needs 250.
            if (difficultyLevels.Count > currentLevel + 1 && scoreKeeper.score >= difficultyLevels[currentLevel + 1].scoreToReach)
            {
                currentLevel++;

                waitingToPlayReward = true;
                // A new level reached while a reward is pending restarts the delay, so only the
                // latest level's sequence plays.
                rewardTimer = timeToDelayReward;

                StringEvents.instance.Raise("LevelAchieved");

                EnterDifficultyLevel(difficultyLevels[currentLevel]);
            }

            if (waitingToPlayReward)
            {
                rewardTimer -= Time.deltaTime;
                if (rewardTimer <= 0)
                {
                    waitingToPlayReward = false;
                    ActuallyPlaySequence();
                }
            }
        }

        void EnterDifficultyLevel(DifficultyLevel level)
        {
            currentSequenceToPlay = level.sequenceToPlay;

            spawnTimer.minIntervalTime = level.newSpawnTimerMinTime;
            spawnTimer.maxIntervalTime = level.newSpawnTimerMaxTime;
        }

        void StartLevelOver(object args)
        {
            scoreKeeper.StartDropping(difficultyLevels[currentLevel].scoreToReach, dropTime, minDropSpeed);
        }

        void ActuallyPlaySequence()
        {
            if (currentSequenceToPlay != null)
                currentSequenceToPlay.Play();

            StringEvents.instance.Raise("LevelReward");

            if (replayAllPreviousSequences)
            {
                // Also plays the sequences of every level below the current one; the current
                // level's sequence was already played above.
                for (int i = 0; i < currentLevel; i++)
                {
                    if (difficultyLevels[i].sequenceToPlay)
                        difficultyLevels[i].sequenceToPlay.Play();
                }
            }
        }
    }
}
