/*
 * Serializable pairing of one dish sprite with a list of ingredient sprites, which starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CookingGame
{
    [Serializable]
    public class SpriteSet
    {
        public Sprite dishSprite;
        public List<Sprite> ingredientSprites = new List<Sprite>();
    }
}
