/*
 * One parsed note: its key in song order, start and end in seconds (end -1 when the row has none)
 * and its one-based wire.
 */
using UnityEngine;

namespace guitar
{
    public class NoteDataPoint
    {
        public int key;
        public float timeStart;
        public float timeEnd;
        public int wire;

        public NoteDataPoint(int k, float ts, float te, int w)
        {
            key = k;
            timeStart = ts;
            timeEnd = te;
            wire = w;
        }
    }
}
