/*
 * Serializable data pairs: a draggable transform with the spot it must snap to, and two sprites
 * that seed one drag item and its spot.
 */
using UnityEngine;
using System;
namespace SilhouetteGame
{
    [Serializable]
    public class MatchPair
    {
			public Transform itemToSnap;
        
			public Transform spotToSnapTo;
			public MatchPair(Transform itemToSnap, Transform spotToSnapTo){
				this.itemToSnap = itemToSnap;
				this.spotToSnapTo = spotToSnapTo;
			}

    }

    [Serializable]
    public class SpritePair
    {
        public Sprite spriteA;
        public Sprite spriteB;
    }

}
