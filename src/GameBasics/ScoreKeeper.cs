/*
 * Keeps an integer score shown in a text box; while enabled, "IncrementScore" string events raise
 * it and "ResetScore" events zero it. Reaching scoreToWin raises "GameFinished" and logs a win
 * once per reset, while other increments raise "InertScore". StartDropping counts the score down
 * to a target over several frames in Update.
 */
using UnityEngine;

namespace GameBasics
{
    public class ScoreKeeper : MonoBehaviour
    {
        SubscriptionPack pack;

        public string pageName = "GenericGame";
        public TextBoxController scoreTextBox;
        public int scoreToWin;
        public int scoreMultiplier = 1;

        public int score;
        bool finished;

        public float dropRate = 10;
        float dropAmount;
        int scoreBeforeDrop;
        int lastScore;
        bool dropping;
        int dropToAmount;

        void Awake()
        {
            // Created in Awake because OnEnable, which runs after it, adds the subscriptions.
            this.pack = new SubscriptionPack();
        }

        void Start()
        {
            this.UpdateScoreBox();
        }

        void OnEnable()
        {
            this.pack.Add("IncrementScore", this.IncrementScore);
            this.pack.Add("ResetScore", this.ResetScore);
        }

        void OnDisable()
        {
            this.pack.Clear();
        }

        void IncrementScore(object args)
        {
            this.score += scoreMultiplier;
            UpdateScoreBox();
            if (this.score >= this.scoreToWin)
            {
                // finished limits GameFinished and the win event to once per ResetScore.
                if (!finished)
                {
                    StringEvents.instance.Raise("GameFinished", null);
                    finished = true;
                    AnalyticsEvents.GameWin(this.pageName);
                }
            }
            else
            {
                StringEvents.instance.Raise("InertScore", null);
            }

        }

        void Update()
        {
            if (dropping)
            {
                this.dropAmount += this.dropRate * Time.deltaTime;
                // For example, dropping from 50 at rate 10, after 1.25 s dropAmount is 12.5 and
                // the score shows 38, because the cast drops the fraction.
                this.score = this.scoreBeforeDrop - (int)this.dropAmount;
                if (this.score <= this.dropToAmount)
                {
                    this.dropping = false;
                    this.score = this.dropToAmount;
                }

                if (this.score != this.lastScore)
                {
                    this.UpdateScoreBox();
                }
                this.lastScore = this.score;
            }
        }

        public void StartDropping(int dropToAmount, float dropTime, float minDropSpeed)
        {
            // The rate covers the gap within dropTime but never falls below minDropSpeed. If the
            // score is already at or below the target, the first Update sets it to the target.
            dropRate = (float)(this.score - dropToAmount) / dropTime;
            dropRate = Mathf.Max(dropRate, minDropSpeed);
            this.StartDropping(dropToAmount);
        }

        public void StartDropping(int dropToAmount)
        {
            this.dropping = true;
            this.dropAmount = 0;
            this.scoreBeforeDrop = this.score;
            this.dropToAmount = dropToAmount;
        }

        void ResetScore(object args)
        {
            this.score = 0;
            this.finished = false;
            this.UpdateScoreBox();
        }

        public void UpdateScoreBox()
        {
            this.scoreTextBox.content = this.score.ToString();
            this.scoreTextBox.UpdateTextDuringPlay();
        }
    }
}
