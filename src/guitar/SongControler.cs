/*
 * Schedules one song's playback and note events on two TimeCounters and publishes them through Rx
 * subjects. Play creates preTc, which emits spawnIcon at each note's start time; after the icon
 * travel time it creates tc, which emits shouldHitNow at the same times, starts the clips and
 * begins a progress check that publishes timePercent and, once the main clip stops, songOver.
 * Notes are walked in key order from 1, each fired action scheduling the next, so keys must run
 * without gaps from 1. Clear stops both counters and completes the note and progress subjects.
 */
using UniRx;
using UnityEngine;
using System;
using System.Collections.Generic;

using GameBasics;

namespace guitar
{

    public class SongControler
    {

        /// <summary>
        /// Copied from the song only when the main track starts; 0 until then.
        /// </summary>
        public int keyCount;

        public Subject<string> textTimeElapse = new Subject<string>();
        public BehaviorSubject<float> timePercent
            = new BehaviorSubject<float>(0.0f);

        public Subject<NoteDataPoint> spawnIcon = new Subject<NoteDataPoint>();
        public Subject<NoteDataPoint> shouldHitNow = new Subject<NoteDataPoint>();

        public Subject<Unit> songOver = new Subject<Unit>();

        /// <summary>
        /// Holds 100 until the delayed start copies the song's value.
        /// </summary>
        public int highestKey = 100;
        Dictionary<int, NoteDataPoint> songEventData
            = new Dictionary<int, NoteDataPoint>();

        AudioSource _main;
        AudioSource _solo;
        Song _song;

        TimeCounter tc;
        TimeCounter preTc;

        int idx = 1;
        int preIdx = 1;

        /// <summary>
        /// Delay from preTc's start to the main track; equal to icon travel time, so an icon
        /// spawned at a note's time reaches its wire when tc reaches the same time.
        /// </summary>
        float preToMain;
        float wireTimeSpace;

        List<MultiSoloType> _multi;

        /// <summary>
        /// Timing data is parsed here, so a CSV with a repeated key throws from Dictionary.Add. The
        /// song's keyCount is then reset to highestKey, which is the note count when keys run 1 to
        /// N.
        /// </summary>
        public SongControler(AudioSource main,
                            AudioSource solo,
                             List<MultiSoloType> solos,
                            Song song, float travelTime, float minTimeOnWire)
        {
            _main = main;
            _song = song;
            _solo = solo;
            wireTimeSpace = minTimeOnWire;

            GenerateSongData();

            preToMain = travelTime;
            _multi = solos;

            _song.keyCount = _song.highestKey;
        }

        public void Clear()
        {
            if (tc != null)
            {

                tc.Clear();
                tc = null;
            }

            // preTc exists from Play onward, before tc is created.
            if (preTc != null)
            {
                preTc.Clear();
                preTc = null;
            }

            // Completing these subjects ends MusicManager's subscriptions to them; songOver is not
            // completed here.
            textTimeElapse.OnCompleted();
            timePercent.OnCompleted();
            spawnIcon.OnCompleted();
            shouldHitNow.OnCompleted();
        }

        void GenerateSongData()
        {
            var ts = _song.ProcessedTimingData();

            foreach (var dataPoint in ts)
            {
                songEventData.Add(dataPoint.key, dataPoint);
            }
        }

        public void Play()
        {
            preTc = new TimeCounter();

            preTc.AddAction(preToMain, () =>

            {
                tc = new TimeCounter();
                AddTcSong();
                SetClipList();
                // AddTcSong scheduled key idx; this increment moves past it. Each fired note
                // schedules the current idx, then advances: key 1 is scheduled and idx becomes 2,
                // and when key 1 fires it schedules key 2 and idx becomes 3.
                idx++;
                highestKey = (int)_song.highestKey;
                keyCount = (int)_song.keyCount;
                AddTimeCheck();
            });

            AddPreTCSong();
            // Same stepping as idx.
            preIdx++;
        }

        void SetClipList()
        {
            _main.clip = _song.mainTrack;
            _main.Play();

            if (_song.useMultiSolos)
            {
                foreach (var pair in _multi)
                {
                    // Stems are picked by one-based wire, e.g. wire 3 plays multiSoloTrack[2], so
                    // the song needs a stem for every configured wire.
                    pair.source.clip = _song.multiSoloTrack[pair.wire - 1];
                    pair.source.Play();
                }
            }

            else
            {
                _solo.clip = _song.soloTrack;
                _solo.Play();
            }
        }

        void ReprocSongData()
        {
            var nextReSongEventData = new Dictionary<int, NoteDataPoint>();

            var wireTimers = new Dictionary<int, float>();
            wireTimers.Add(1, 0);
            wireTimers.Add(2, 0);
            wireTimers.Add(3, 0);
            wireTimers.Add(4, 0);
            wireTimers.Add(5, 0);

            var newIdx = 1;

            for (var i = 1; i <= _song.highestKey; i++)
            {
                var note = songEventData[i];
                var wire = note.wire;

                var nowTimeOnWire = wireTimers[wire];

                if (nowTimeOnWire != 0)
                {
                    if (Mathf.Abs(nowTimeOnWire - note.timeStart) > wireTimeSpace)

                    {
                        wireTimers[wire] = note.timeStart;

                        nextReSongEventData.Add(newIdx, note);
                        newIdx++;
                    }
                }

                else
                {
                    wireTimers[wire] = note.timeStart;

                    nextReSongEventData.Add(newIdx, note);
                    newIdx++;

                }
            }

            songEventData = nextReSongEventData;
            _song.keyCount = nextReSongEventData.Count;

            Debug.Log(nextReSongEventData.Count);
        }

        /// <summary>
        /// Re-arms every 0.2 s on preTc. The song ends only once the main source has stopped while
        /// timeScale is exactly 1; until then progress is main time over clip length.
        /// </summary>
        void AddTimeCheck()
        {

            if (!_main.isPlaying && Time.timeScale == 1)
            {
                timePercent.OnNext(1f);
                timePercent.OnCompleted();

                songOver.OnNext(new Unit());
                songOver.OnCompleted();
                return;
            }

            preTc.AddActionReletive(0.2f, () =>
                     {
                         timePercent.OnNext(_main.time / _main.clip.length);
                         AddTimeCheck();
                     });

        }

        void AddTcSong()
        {
            // The first missing key ends the chain; later keys are never scheduled.
            if (!songEventData.ContainsKey(idx))
                return;

            var wire = songEventData[idx];

            tc.AddAction(songEventData[idx].timeStart, () =>
            {

                shouldHitNow.OnNext(wire);
                AddTcSong();
                idx++;
            });
        }

        void AddPreTCSong()
        {

            if (!songEventData.ContainsKey(preIdx))
                return;

            var wire = songEventData[preIdx];

            preTc.AddAction(songEventData[preIdx].timeStart, () =>
            {
                spawnIcon.OnNext(wire);
                AddPreTCSong();
                preIdx++;
            });
        }
    }
}
