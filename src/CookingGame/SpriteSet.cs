using System;
using System.Collections.Generic;
using UnityEngine;

namespace CookingGame
{
    /// <summary>
    /// One dish picture together with the sprites of its ingredients.
    /// </summary>
    [Serializable]
    public class SpriteSet
    {
        public Sprite dishSprite;
        public List<Sprite> ingredientSprites = new List<Sprite>();
    }

    [Serializable]
    public class Ingredient
    {
        public string name;
        /// <summary>
        /// Set once this ingredient has been placed in the dish.
        /// </summary>
        public bool alreadyAdded = false;
        public Sprite sprite;
        /// <summary>
        /// A scale multiplier for this ingredient's sprite; 1 leaves it unchanged.
        /// </summary>
        public float scaleOverride = 1f;
    }

    [Serializable]
    public class Dish
    {
        public Sprite sprite;
        public List<Ingredient> ingredients = new List<Ingredient>();
    }
}
