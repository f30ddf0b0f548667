/*
 * A ScriptableObject asset describing one song: its audio clips, CSV timing data, intensity and
 * timing offsets. ProcessedTimingData parses the CSV into NoteDataPoints with times shifted by
 * dataAudioOffset and records the highest key; high scores are kept in PlayerPrefs under a key
 * built from the asset name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TMPro;

namespace guitar
{
    [System.Serializable]
    public class Song : ScriptableObject
    {
        const string settingsPath = "GuitarGame";
        const string settingsAssetName = "SongList";
        const string settingsAssetExtension = ".asset";

        public UnityEngine.TextAsset timingData;
        public AudioClip mainTrack;
        public AudioClip soloTrack;
        public List<AudioClip> multiSoloTrack;

        public SongIntensity intensity;
        public float beginningDeadTime;
        public float dataAudioOffset;
        [HideInInspector]
        public float highestKey;
        [HideInInspector]
        public float keyCount;

        /// <summary>
        /// Loads a Song by Resources path; when none exists it returns false with song set to null.
        /// </summary>
        public static bool GetSong(string name, out Song song)
        {
            var data = Resources.Load(name) as Song;

            if (data == null)
            {
                data = ScriptableObject.CreateInstance<Song>();
                song = null;
                return false;
            }

            song = data;
            return true;
        }

        /// <summary>
        /// True only for a non-null, non-empty multiSoloTrack; SongControler then plays per-wire
        /// stems instead of the single solo clip.
        /// </summary>
        public bool useMultiSolos
        {
            get
            {
                if (multiSoloTrack == null)
                    return false;

                if (multiSoloTrack.Count == 0)
                    return false;

                return true;
            }
        }

        public List<NoteDataPoint> ProcessedTimingData()
        {
            // Row 0 is a header; rows are read from 1 until the first empty key cell. Columns are
            // key, start time, wire and optional end time.
            var grid = CSVReader.SplitCsvGrid(timingData.text);

            var list = new List<NoteDataPoint>();

            for (int i = 1; i < grid.GetUpperBound(1); i++)
            {
                var key = grid[0, i];
                var keys = new List<string>();

                if (key == string.Empty)
                    break;

                var timeStart = StringToTime(grid[1, i]);
                var itemEnd = grid[3,i];

                var timeEnd = -1f;

                if (!string.IsNullOrEmpty(itemEnd))
                {
                    timeEnd = StringToTime(itemEnd);
                }
                var str = Convert.ToInt32(key);
                var sw = Convert.ToInt32(grid[2,i]);

                // -1 marks a missing end and is left unshifted; a start of 1:02.5 with offset 0.3
                // becomes 62.2 s.
                if (timeEnd != -1)
                {
                    timeEnd -= dataAudioOffset;
                }

                NoteDataPoint ndp = new NoteDataPoint(str,
                timeStart - dataAudioOffset, timeEnd, sw);

                list.Add(ndp);

                // highestKey is never lowered here, so a reparse keeps any earlier maximum.
                if (str > highestKey)
                {
                    highestKey = str;
                }
            }

            return list;
        }

        /// <summary>
        /// Reads m:s[:ms] or m.s[.ms] as seconds, e.g. 2:05:250 gives 125.25 and 1.30 gives 90;
        /// numbers parse in the current culture.
        /// </summary>
        float StringToTime(string raw)
        {
            string[] sprd;

            if (raw.Contains(":"))
            {
                sprd = raw.Split(":".ToCharArray());
            }

            else
            {
                sprd = raw.Split(".".ToCharArray());
            }

            var m = Convert.ToSingle(sprd[0]);
            var s = Convert.ToSingle(sprd[1]);
            var ms = 0f;

            if (sprd.Length > 2)
            {
                ms = Convert.ToSingle(sprd[2]);
            }

            var min = s + (ms / 1000) + (m * 60);

            return min;
        }

        public void SetHighscore(int score)
        {
            // Keyed by asset name, so songs sharing a name share a high score.
            PlayerPrefs.SetInt("Song:" + name, score);
        }

        public int GetHighscore()
        {
            return PlayerPrefs.GetInt("Song:" + name, 0);
        }
    }

}
