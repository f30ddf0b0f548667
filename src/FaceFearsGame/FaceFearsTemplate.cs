/*
 * Builds, from inspector data, the object tree of a monster-matching game: a character state
 * machine, a translator that turns raised strings into actions, buttons, a monster pool fed by a
 * spawn timer, rising bubbles, a score keeper, difficulty levels and two timer sequences. The
 * component runs in edit mode, so ticking the init flag makes the next Update run Init once and
 * clear the flag. Init gets each child by name through the make-if-missing helpers and ensures
 * components on it, so it can be run again after changing settings. Each monster entry yields one
 * button, one bubble and one pooled Monster, linked together by a shared index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FaceFearsGame
{

    /// <summary>
    /// Settings for one monster: Init copies the sprites to its button and bubble, and the name,
    /// sequences and AEAnim object to a pooled Monster child with that name.
    /// </summary>
    [Serializable]
    public class MonsterMatchToInit
    {
        public string name;
        public Sprite buttonSprite;
        public Sprite bubbleSprite;
        public Sequence introMonsterSequence;
        public Sequence idleMonsterSequence;
        public Sequence victoryMonsterSequence;
        public Sequence deathMonsterSequence;
        public GameObject monsterAEAnim;
    }

    /// <summary>
    /// One score threshold; Init copies each entry into a GameBasics.DifficultyLevel that carries
    /// the new spawn interval bounds and the sequence to play when the threshold is reached.
    /// </summary>
    [Serializable]
    public class DifficultyLevelToInit
    {
        public int scoreToReach;
        public float newMinSpawnTime;
        public float newMaxSpawnTime;
        public Sequence sequenceToPlayOnReached;
    }

    [ExecuteInEditMode]
    public class FaceFearsTemplate : MonoBehaviour
    {
        public List<MonsterMatchToInit> monsterMatches = new List<MonsterMatchToInit>();
        public Sequence charIntroSequence;
        public Sequence charScaredSequence;
        public Sequence charWaitingSequence;
        public Sequence charWrongSequence;
        public Sequence charVictorySequence;
        public Sequence charMinorVictorySequence;
        public TextBoxController scoreTextBox;

        private Transform buttonsParent;

        /// <summary>
        /// Stored in each bubble's MoveConstant as the vector (0, speed, 0), so bubbles travel
        /// straight up along y.
        /// </summary>
        public float bubbleTravelSpeed = 5f;
        /// <summary>
        /// Copied to every Monster's idleTime: the number of seconds a monster idles before it
        /// wins.
        /// </summary>
        public float monsterIdleTimeBeforeLoss = 5f;
        /// <summary>
        /// Used twice: as the length of the VictoryIntro pause before Victory, and as the reward
        /// delay given to the difficulty leveler.
        /// </summary>
        public float timeToDelayReward = 3f;
        /// <summary>
        /// Turned into the score timer length as (int)(6 * value) frames: 1 gives 6 frames, 2.5
        /// gives 15, and 0.1 truncates to 0.
        /// </summary>
        public float timeToDelayIncrementScore = 1f;
        public float timeToDelayRestartLevel = 2f;
        public float minorVictoryTotalTime = 5f;
        public int scoreToWin = 500;
        public int scoreMultiplier = 10;

        public List<DifficultyLevelToInit> difficultyLevels = new List<DifficultyLevelToInit>();

        /// <summary>
        /// Inspector trigger. Update clears it before calling Init, so one tick gives exactly one
        /// Init run.
        /// </summary>
        public bool init = false;

        void Update()
        {
            if (init)
            {
                init = false;
                Init();
            }
        }

        void Init()
        {
            // character
            GameBasics.CharacterBetaStateMachine character = transform.tMakeChildIfDoesntExist("Character").gameObject.EnsureComponentB < GameBasics.CharacterBetaStateMachine >();

            // The reactions set on each state form the transition graph: Intro leads to Waiting;
            // Waiting leads to Scared, Wrong, VictoryIntro or MinorVictory; Scared and Wrong lead
            // back to Waiting or on to Victory; Victory has no reactions.
            character.Ensure("Intro").Fill(charIntroSequence, true);
            character.Ensure("Intro").EnsureReaction("Waiting");

            character.Ensure("Scared").Fill(charScaredSequence, true);
            
            character.Ensure("Scared").EnsureReaction("Waiting");
            character.Ensure("Scared").EnsureReaction("Victory");
            
            character.Ensure("Waiting").Fill(charWaitingSequence, false);
            character.Ensure("Waiting").EnsureReaction("Scared");
            character.Ensure("Waiting").EnsureReaction("Wrong");
            character.Ensure("Waiting").EnsureReaction("VictoryIntro");
            character.Ensure("Waiting").EnsureReaction("MinorVictory");
            
            character.Ensure("Wrong").Fill(charWrongSequence, true);
            character.Ensure("Wrong").EnsureReaction("Waiting");
            character.Ensure("Wrong").EnsureReaction("Scared");
            character.Ensure("Wrong").EnsureReaction("Victory");
            
            character.Ensure("Victory").Fill(charVictorySequence, false);

            // the victory intro is essential a pause before the victory, can't enter or exit this state due to message (see translator for how i'm transitioning)
            character.Ensure("VictoryIntro").Fill(charWaitingSequence, false, true, timeToDelayReward);
            character.Ensure("VictoryIntro").EnsureReaction("Victory");

            // this is the state when you reach a level threshold
            character.Ensure("MinorVictory").Fill(charMinorVictorySequence, false, true, minorVictoryTotalTime);
            character.Ensure("MinorVictory").EnsureReaction("Waiting");

            character.enforceReactions = true;
            character.defaultState = character.Ensure("Intro");

            // message translator
            EventTranslator translator = transform.tMakeChildIfDoesntExist("Translator").gameObject.EnsureComponentB<EventTranslator>();

            // Each Ensure maps an incoming string to an outgoing one; the three-argument form
            // sends GoTo together with a target state name.
            translator.Ensure("IntroEnded", "GoTo", "Waiting");
            
            translator.Ensure("OnWaiting", "EnableButtons");
            translator.Ensure("OnWaiting", "TurnOnSpawner");
            
            // Raised by a Monster once its victory sequence finishes its first loop.
            translator.Ensure("MonsterWon", "GoTo", "Scared");

            // ScaredEnded has two mappings: it clears the monsters and returns to Waiting, and
            // OnWaiting then turns the buttons and the spawner back on.
            translator.Ensure("ScaredEnded", "DisableMonsters");
            translator.Ensure("OnScared", "DisableButtons");
            translator.Ensure("OnScared", "TurnOffSpawner");
            // On entering Scared the count-down sequence also starts; its CountDownTimer string is
            // mapped to StartLevelOver.
            translator.Ensure("OnScared", "StartCountDownTimer");
            translator.Ensure("CountDownTimer", "StartLevelOver");
            translator.Ensure("ScaredEnded", "GoTo", "Waiting");

            translator.Ensure("OnButtonMissed", "GoTo", "Wrong");

            translator.Ensure("OnWrong", "DisableButtons");
            translator.Ensure("WrongEnded", "GoTo", "Waiting");

            // MonsterDied is raised by a Monster when its button is pressed. It starts the
            // ScoreTimer sequence, whose IncrementScore string is raised after the delay.
            translator.Ensure("MonsterDied", "StartScoreTimer");
            translator.Ensure("ScoreTimer", "IncrementScore");
            translator.Ensure("GameFinished", "GoTo", "VictoryIntro");

            // this is at the end of the victory intro state, since victory intro pauses for a set time
            translator.Ensure("VictoryIntroEnded", "GoTo", "Victory");

            // Entering VictoryIntro stops spawning and clears the monsters on screen before
            // Victory plays.
            translator.Ensure("OnVictoryIntro", "TurnOffSpawner");
            translator.Ensure("OnVictoryIntro", "DisableMonsters");

            translator.Ensure("LevelReward", "GoTo", "MinorVictory");
            translator.Ensure("MinorVictoryEnded", "GoTo", "Waiting");
            // LevelAchieved pauses the game (monsters cleared, spawner off). MinorVictoryEnded
            // turns the spawner back on and returns to Waiting.
            translator.Ensure("LevelAchieved", "DisableMonsters");
            translator.Ensure("LevelAchieved", "TurnOffSpawner");
            translator.Ensure("MinorVictoryEnded", "TurnOnSpawner");

            // the buttons
            Transform buttonParent = transform.tMakeChildIfDoesntExist("Buttons");
            buttonParent.gameObject.EnsureComponentB<DisableOnAwake>();
            GameBasics.InitHelper.InitButtonEnabler(buttonParent.gameObject, transform);

            // the monsters
            GameBasics.GameObjectPool monsterOP = GameBasics.InitHelper.InitObjectPool("Monsters", transform);

            // monster bubbles
            Transform bubbleParent = transform.tMakeChildIfDoesntExist("MonsterBubbles");
            
            // monster spawner
            GameBasics.SpawnIntervalTimer spawnTimer = transform.tMakeChildIfDoesntExist("MonsterSpawnTimer").gameObject.EnsureComponentB<GameBasics.SpawnIntervalTimer>();
            spawnTimer.objectPool = monsterOP;
            spawnTimer.turnOnAndOffWithString = true;

            // boundary
            GameBasics.Boundary boundary = transform.tMakeChildIfDoesntExist("BubblesBoundary").gameObject.EnsureComponentB<GameBasics.Boundary>();
            
            // score keeper
            GameBasics.ScoreKeeper scoreKeeper = transform.tMakeChildIfDoesntExist("ScoreKeeper").gameObject.EnsureComponentB<GameBasics.ScoreKeeper>();
            scoreKeeper.scoreToWin = scoreToWin;
            scoreKeeper.scoreMultiplier = scoreMultiplier;
            scoreKeeper.scoreTextBox = scoreTextBox;

            // spawn rate increaser
            GameBasics.DifficultyLeveler diffLeveler = transform.tMakeChildIfDoesntExist("DifficultyLevels").gameObject.EnsureComponentB<GameBasics.DifficultyLeveler>();
            diffLeveler.scoreKeeper = scoreKeeper;
            diffLeveler.spawnTimer = spawnTimer;
            diffLeveler.replayAllPreviousSequences = true;
            // The list is cleared before it is refilled, so running Init again replaces the levels
            // instead of adding duplicates.
            diffLeveler.difficultyLevels.Clear();
            diffLeveler.timeToDelayReward = timeToDelayReward;

            foreach(DifficultyLevelToInit d in difficultyLevels)
            {
                diffLeveler.difficultyLevels.Add(new GameBasics.DifficultyLevel(d.scoreToReach, d.newMinSpawnTime, d.newMaxSpawnTime, d.sequenceToPlayOnReached));
            }

            // score timer
            Sequence scoreTimerSequence = transform.tMakeChildIfDoesntExist("ScoreTimer").gameObject.EnsureComponentB<Sequence>();
            // The sequence below plays when StartScoreTimer is raised. Its RaiseStringElement
            // raises IncrementScore at the last frame.
            scoreTimerSequence.durationInFrames = (int)(6 * timeToDelayIncrementScore);
            PlaySequenceOnString playScoreTimerOnString = scoreTimerSequence.gameObject.EnsureComponentB<PlaySequenceOnString>();
            playScoreTimerOnString.str = "StartScoreTimer";
            playScoreTimerOnString.sequenceToPlay = scoreTimerSequence;
            RaiseStringElement rse = scoreTimerSequence.gameObject.EnsureComponentB<RaiseStringElement>();
            rse.str = "IncrementScore";
            // The element is added only to an empty sequence, so reruns do not stack copies. An
            // element that is already there keeps its frame even if durationInFrames has changed.
            if (scoreTimerSequence.sequenceEvents.Count == 0)
            {
                scoreTimerSequence.AddElement(rse, scoreTimerSequence.durationInFrames);    
            }

            // count down timer
            Sequence.CreateNewStringSequence("CountDownTimer", "StartCountDownTimer", "CountDownTimer", timeToDelayRestartLevel, transform);

            // Shared index: it sets each button's slot and the bubble name "bubble" + i.
            int i = 0;
            foreach(MonsterMatchToInit monsterMatch in monsterMatches)
            {
                // button
                GameBasics.Button b = GameBasics.InitHelper.InitButton(monsterMatch.name + "Button", buttonParent, monsterMatch.buttonSprite, i);

                // bubble
                Transform monsterBubble;
                // The scale of 2 is set only when this call returns true.
                if (bubbleParent.MakeChildIfDoesntExist("bubble" + i, out monsterBubble))
                {
                    monsterBubble.localScale = new Vector3(2, 2, 2);
                }
                GameObject bubbleGmO = monsterBubble.gameObject;

                bubbleGmO.EnsureComponentB<SpriteRenderer>().sprite = monsterMatch.bubbleSprite;
                // The bubble rises and is disabled once it leaves the boundary; it is reset to its
                // start position when disabled. It starts inactive until a Monster's DeathState
                // shows it.
                bubbleGmO.EnsureComponentB<MoveConstant>().moveVector = new Vector3(0, bubbleTravelSpeed, 0);
                bubbleGmO.EnsureComponentB<GameBasics.WhenOutside>().useBoundary = boundary;
                bubbleGmO.EnsureComponentB<ResetPositionOnDisable>();
                bubbleGmO.EnsureComponentB<GameBasics.DisableWhenOutside>();
                bubbleGmO.gameObject.SetActive(false);

                // monster
                Monster monster = monsterOP.transform.tMakeChildIfDoesntExist(monsterMatch.name).gameObject.EnsureComponentB<Monster>();

                monster.introSequence = monsterMatch.introMonsterSequence;
                monster.idleSequence = monsterMatch.idleMonsterSequence;
                monster.monsterVictorySequence = monsterMatch.victoryMonsterSequence;
                monster.deathSequence = monsterMatch.deathMonsterSequence;
                monster.idleTime = monsterIdleTimeBeforeLoss;
                monster.button = b;
                monster.deathBubble = bubbleGmO;
                monster.AEAnim = monsterMatch.monsterAEAnim;

                monsterOP.objects.Add(monster.gameObject);

                // Deactivated so it waits in the pool. Its OnEnable restarts the Intro state each
                // time it is spawned.
                monster.gameObject.SetActive(false);
                // The button's reactor is the ButtonReactor on the monster it belongs to.
                b.reactor = monster.gameObject.EnsureComponentB<GameBasics.ButtonReactor>();
                i++;
            }
        }
    }
}
