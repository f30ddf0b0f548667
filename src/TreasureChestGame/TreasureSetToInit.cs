/*
 * Serializable data: a key ID with its sprite, and a named set of such keys together with
 * lock-open sequences.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
namespace TreasureChestGame
{
    [Serializable]
    public class KeySetToInit
    {

    public string keyID;
    public Sprite sprite;

    }

    [Serializable]
    public class TreasureSetToInit
    {
        public string name;
        public List<KeySetToInit> keys = new List<KeySetToInit>();
        public List<Sequence> lockOpenSequences = new List<Sequence>();
    }
}
