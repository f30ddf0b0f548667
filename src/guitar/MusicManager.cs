/*
 * Runs a rhythm-guitar round: starts a song through a SongControler, spawns note icons on its
 * signals, scores button presses and updates progress, score and high-score bars. Play subscribes
 * handlers to the controller's subjects; SpawnIcon passes IconSpawner a callback that mutes that
 * wire's mixer group, BtnHit unmutes it and adds a point when IconSpawner accepts the hit, and
 * SongOver saves a better high score and returns to the between-songs mix after the main clip's
 * length. The shared TimeCounter schedules delayed steps such as the animation start and the mixer
 * change after a switch.
 */
using System.Collections.Generic;
using System;
using GameBasics;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Audio;
using UniRx;

namespace guitar
{
    public class MusicManager : MonoBehaviour
    {
        /// <summary>
        /// Rich-text tags used in the TextMeshPro score and progress labels.
        /// </summary>
        const string ColorTagStart = "<color=green>";
        const string ColorTagEnd = "</color>";

        const string Slash = " <color=purple>/</color> ";
        const string Percent = " <color=purple>%</color>";
        const string PercentCol = "<color=yellow>";

        public AudioSource mainTrack;
        public AudioSource soloTrack;
        public bool useMultiSource;
        public List<MultiSoloType> multi;

        public AudioMixerSnapshot normalSnap;
        public AudioMixerSnapshot missSnap;
        public AudioMixerSnapshot inBetweenSongs;

        public AudioMixer mix;
        public Animator states;

        /// <summary>
        /// tc persists across songs and is created in OnEnable. mainEnd is replaced one icon travel
        /// time after each Play, when SongControler starts the main track, so SongOver can schedule
        /// on the track's clock.
        /// </summary>
        TimeCounter tc;
        TimeCounter mainEnd;

        SongControler scontrol;
        IconSpawner spawner;

        public Sequence animSlow;
        public Sequence animMed;
        public Sequence animFast;
        public Sequence idle;
        public Sequence animSetup;

        public Sequence applause;

        [HideInInspector]
        public List<Song> songs = new List<Song>();

        [HideInInspector]
        public string songToMake = string.Empty;
        public float score;
        int prevHighScore;

        public float iconTravelTime = 1.0f;
        public float minTimeOnWire = 0.5f;

        public float hitForgive = 0.2f;
        public float audiShiftTime = 0.2f;

        List<TimeoutToggle> wiresHit
         = new List<TimeoutToggle>();

        ThrottleToggle songSwitchToggle = new ThrottleToggle(3.0f);

        public Slider imageBar;
        public Slider scoreBar;
        public Slider highScoreBar;

        Song nowUsingSong;

        public TextMeshProUGUI scoreDisp;
        public TextMeshProUGUI songDisp;
        public TextMeshPro finalScoreDisp;

        void Awake()
        {
            gameObject.EnsureComponentB<TimePulse>();
        }

        void Start()
        {
            spawner = GetComponent<IconSpawner>();
            inBetweenSongs.TransitionTo(1);

            foreach (var lane in spawner.spawnLane)
            {
                wiresHit.Add(new TimeoutToggle());
            }

        }

        void OnDisable()
        {
            tc.Clear();
            if (scontrol != null)
                scontrol.Clear();
            spawner.Clear();
        }

        void OnEnable()
        {
            if (tc == null)
                tc = new TimeCounter();
        }

        void SongSwitch(int sid)
        {
            // Clearing the old controller and icons first keeps its timers and subjects from
            // feeding the new song.
            if (scontrol != null)
                scontrol.Clear();

            spawner.Clear();
            Play(sid);

            inBetweenSongs.TransitionTo(1);
            // One second after the switch, the old song's tracks stop and the mixer moves back to
            // the normal snapshot. A new song whose travel time is a second or less has already
            // started on them, so it is left playing.
            tc.AddActionReletive(1, () =>
            {
                if (mainTrack.clip != nowUsingSong.mainTrack)
                {
                    mainTrack.Stop();
                    soloTrack.Stop();
                }

                normalSnap.TransitionTo(1f);
                print("Shift norm");
            });
        }

        void Update()
        {
            songSwitchToggle.Update();
        }

        void Play(int sid)
        {
            // nowUsingSong must be set before SetHighScore reads it, and every subject is
            // subscribed before scontrol.Play starts the timers. Multi-solo sources are stopped
            // here; SongControler restarts them only for songs with stems.
            PlayAnim(songs[sid]);
            nowUsingSong = songs[sid];
            SetHighScore();
            score = 0;

            foreach (var pair in multi)
                pair.source.Stop();

            scontrol = new SongControler(mainTrack, soloTrack, multi, songs[sid],
                iconTravelTime, minTimeOnWire);

            scontrol.timePercent.Subscribe(f => SongProgress(f));
            scontrol.spawnIcon.Subscribe(i => SpawnIcon(i));
            scontrol.shouldHitNow.Subscribe(i => ShouldHitNow(i));
            scontrol.songOver.Subscribe(u => SongOver());

            scontrol.Play();
            states.SetTrigger("SwipeOut");

            UpdateScoreDisp();
        }

        void PlayAnim(Song s)
        {
            // The intensity animation starts after the icon travel time plus the song's lead-in,
            // e.g. 1 s travel and 2.5 s dead time start it 3.5 s after Play.
            tc.AddActionReletive(iconTravelTime + s.beginningDeadTime, () =>
            {
                if (s.intensity == SongIntensity.slow)
                    animSlow.Play();
                if (s.intensity == SongIntensity.medium)
                    animMed.Play();
                if (s.intensity == SongIntensity.fast)
                    animFast.Play();
            });

            tc.AddActionReletive(iconTravelTime, () => mainEnd = new TimeCounter());

            // A setup sequence stops all intensity loops and plays right away, before the delayed
            // intensity animation.
            if (animSetup != null)
            {
                animSlow.StopAll();
                animMed.StopAll();
                animFast.StopAll();

                animSetup.Play();
            }
        }

        void SetHighScore()
        {
            // High score as a fraction of the key count, e.g. 30 of 120 keys gives 0.25. keyCount
            // is what the last SongControler for this song left; with 0 keys InverseLerp yields 0.
            float v = Mathf.InverseLerp(0, nowUsingSong.keyCount,
            nowUsingSong.GetHighscore());

            highScoreBar.value = v;
            prevHighScore = nowUsingSong.GetHighscore();
        }

        void LineSetup(LinePair pair)
        {

        }

        void LineComplete(LinePair pair)
        {

        }

        void BtnUp(int wId)
        {
            // wId is zero-based while wires and the S1, S2 and later mixer parameters are
            // one-based; the wire is muted to -80 dB only when UpOnLine returns true.
            if (spawner.UpOnLine(wId + 1))
                mix.SetFloat("S" + (wId + 1), -80);
        }

        void SongOver()
        {
            animMed.StopAll();
            animSlow.StopAll();
            animFast.StopAll();
            idle.Play();

            SpriteSwapBtn.SetID(0);

            // BtnHit adds whole points, so truncating to int on save loses nothing.
            if (nowUsingSong.GetHighscore() < score)
            {
                print("Save Score");
                nowUsingSong.SetHighscore((int)score);
            }
            else
            {
                print("No save score");
            }

            mainEnd.AddAction(mainTrack.clip.length, () =>
           {
               inBetweenSongs.TransitionTo(1f);
           });

            states.SetTrigger("SwipeIn");
            finalScoreDisp.text = "Score : " + ColorTagStart + score;
        }

        void SpawnIcon(NoteDataPoint note)
        {
            var wire = note.wire;

            // Icons spawn a full travel time before SongControler's shouldHitNow for the same
            // note; the callback mutes that wire's mixer group at -80 dB.
            spawner.Spawn(note, iconTravelTime, () =>
           {
               mix.SetFloat("S" + wire, -80);
           });
        }

        void SongProgress(float prog)
        {
            imageBar.value = prog;

            // s is already 0..1, so Lerp(0, 1, s) returns it unchanged; 45 of 90 keys gives 0.5.
            // The first value comes from the BehaviorSubject before keyCount is set, and
            // InverseLerp over 0..0 yields 0.
            float s = Mathf.InverseLerp(0, scontrol.keyCount, score);
            float sl = Mathf.Lerp(0, 1, s);

            // Progress arrives about every 0.2 s, so applause is asked to play on each tick past
            // 95%.
            if (prog > 0.95f)
                applause.Play();

            scoreBar.value = sl;
            // The cast truncates, e.g. 0.987 shows 98.
            songDisp.text = PercentCol + (int)(prog * 100) + Percent;
        }

        void ShouldHitNow(NoteDataPoint note)
        {
            var WireToSpawn = note.wire;
            var truWire = WireToSpawn - 1;
        }

        void UpdateScoreDisp()
        {
            scoreDisp.text = ColorTagStart + score + Slash
            + ColorTagStart + nowUsingSong.keyCount + ColorTagEnd;
        }

        void BtnHit(int wId)
        {
            var truWire = wId;

            // A hit IconSpawner accepts unmutes the wire to 0 dB and adds one point.
            if (spawner.RemoveIfValid(truWire + 1))
            {
                mix.SetFloat("S" + (truWire + 1), 0);
                MonoBehaviour.print("S" + (truWire + 1));
                score++;
                UpdateScoreDisp();
            }
        }
    }
}
